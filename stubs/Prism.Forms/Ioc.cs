// Stand-in for Prism.Ioc (Prism.Forms): container registration used by PrismApplication.RegisterTypes.
using System;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry Register(Type from, Type to);
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry RegisterInstance(Type type, object instance);
    }

    public interface IContainerExtension : IContainerRegistry
    {
        object Resolve(Type type, INavigationService navigationService);
    }

    public static class ContainerRegistryExtensions
    {
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry r) where TTo : TFrom => r.Register(typeof(TFrom), typeof(TTo));
        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry r) where TTo : TFrom => r.RegisterSingleton(typeof(TFrom), typeof(TTo));
        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry r, T instance) => r.RegisterInstance(typeof(T), instance);

        /// <summary>
        /// Only maps the name; Prism also registers the page with the container.
        /// </summary>
        public static void RegisterForNavigation<TView>(this IContainerRegistry r, string name = null) where TView : Page
            => ViewModelLocator.Pages[name ?? typeof(TView).Name] = typeof(TView);

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry r, string name = null) where TView : Page
        {
            r.RegisterForNavigation<TView>(name);
            ViewModelLocator.ViewModels[typeof(TView)] = typeof(TViewModel);
        }
    }
}
