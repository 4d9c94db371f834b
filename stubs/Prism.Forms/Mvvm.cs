// Stand-in for Prism.Mvvm (Prism.Forms): BindableBase and ViewModelLocator (view-model lookup and wiring).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
            => SetProperty(ref storage, value, null, propertyName);

        protected virtual bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            onChanged?.Invoke();
            // There is no RaisePropertyChanged or overridable OnPropertyChanged here, unlike
            // Prism's BindableBase, so this line is the only place the event is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public static class ViewModelLocator
    {
        /// <summary>
        /// NavigationPage is known here without being registered, while Prism needs it registered
        /// for navigation like any other page.
        /// </summary>
        internal static readonly Dictionary<string, Type> Pages = new Dictionary<string, Type> { ["NavigationPage"] = typeof(NavigationPage) };
        internal static readonly Dictionary<Type, Type> ViewModels = new Dictionary<Type, Type>();
        internal static readonly BindableProperty ViewModelProperty = BindableProperty.CreateAttached("ViewModel", typeof(object), typeof(ViewModelLocator), null);

        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
            propertyChanged: (b, o, n) => { if ((bool?)n == true && b is Page p) Wire(p, new PageNavigationService(p)); });

        public static bool? GetAutowireViewModel(BindableObject view) => (bool?)view.GetValue(AutowireViewModelProperty);
        public static void SetAutowireViewModel(BindableObject view, bool? value) => view.SetValue(AutowireViewModelProperty, value);

        internal static object GetViewModel(Page page) => page?.GetValue(ViewModelProperty);

        internal static Type ViewModelType(Type view)
        {
            if (ViewModels.TryGetValue(view, out var t)) return t;
            var name = view.FullName.Replace(".Views.", ".ViewModels.");
            return view.Assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
        }

        internal static void Wire(Page page, INavigationService navigationService)
        {
            if (page == null || GetViewModel(page) != null || PrismApplicationBase.Container == null) return;
            var type = ViewModelType(page.GetType());
            if (type == null) return;
            var vm = PrismApplicationBase.Container.Resolve(type, navigationService);
            page.SetValue(ViewModelProperty, vm);
            page.BindingContext = vm;
        }
    }
}
