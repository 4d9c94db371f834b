// Stand-in for Prism.Forms (Prism for Xamarin.Forms): application base, IActiveAware, IPlatformInitializer, xmlns mapping.
using System;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Behaviors")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }
        event EventHandler IsActiveChanged;
    }

    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        internal static IContainerExtension Container;

        public INavigationService NavigationService { get; }

        protected PrismApplicationBase(IPlatformInitializer initializer = null)
        {
            var container = Container = CreateContainerExtension();
            // Unlike Prism, which registers its built-in services and resolves the navigation
            // service from the container, this stub constructs the navigation service directly and
            // registers no services of its own.
            NavigationService = new PageNavigationService(null);
            initializer?.RegisterTypes(container);
            RegisterTypes(container);
            OnInitialized();
        }

        protected abstract IContainerExtension CreateContainerExtension();
        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);
        protected abstract void OnInitialized();
    }
}

namespace Prism.Commands { internal static class CommandsNamespace { } }
namespace Prism.Services { internal static class ServicesNamespace { } }
namespace Prism.Events { internal static class EventsNamespace { } }
