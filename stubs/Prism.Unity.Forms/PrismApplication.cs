// Stand-in for Prism.Unity.Forms: PrismApplication with its container backed by Unity.Container.
using System;
using Prism.Ioc;
using Prism.Navigation;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace Prism.Unity
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer) { }

        protected override IContainerExtension CreateContainerExtension() => new UnityContainerExtension();
    }

    sealed class UnityContainerExtension : IContainerExtension
    {
        readonly IUnityContainer _container = new UnityContainer();

        public IContainerRegistry Register(Type from, Type to) { _container.RegisterType(from, to); return this; }
        public IContainerRegistry RegisterSingleton(Type from, Type to) { _container.RegisterType(from, to, new ContainerControlledLifetimeManager()); return this; }
        public IContainerRegistry RegisterInstance(Type type, object instance) { _container.RegisterInstance(type, instance); return this; }

        public object Resolve(Type type, INavigationService navigationService)
            => _container.Resolve(type, new DependencyOverride(typeof(INavigationService), navigationService));
    }
}
