// Stand-in for Prism.Behaviors (Prism.Forms): EventToCommandBehavior.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
            propertyChanged: (b, o, n) => { var e = (EventToCommandBehavior)b; if (e._element != null) { e.Unhook(); e.Hook(); } });
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty EventArgsParameterPathProperty = BindableProperty.Create(nameof(EventArgsParameterPath), typeof(string), typeof(EventToCommandBehavior));

        public string EventName { get => (string)GetValue(EventNameProperty); set => SetValue(EventNameProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public string EventArgsParameterPath { get => (string)GetValue(EventArgsParameterPathProperty); set => SetValue(EventArgsParameterPathProperty, value); }

        VisualElement _element;
        EventInfo _event;
        Delegate _handler;

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _element = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnContextChanged;
            Hook();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unhook();
            bindable.BindingContextChanged -= OnContextChanged;
            _element = null;
            base.OnDetachingFrom(bindable);
        }

        void OnContextChanged(object sender, EventArgs e) => BindingContext = _element.BindingContext;

        void Hook()
        {
            if (string.IsNullOrEmpty(EventName)) return;
            _event = _element.GetType().GetRuntimeEvent(EventName) ?? throw new ArgumentException($"No event '{EventName}' on {_element.GetType().Name}");
            _handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(_element, _handler);
        }

        void Unhook()
        {
            _event?.RemoveEventHandler(_element, _handler);
            _event = null;
        }

        void OnEvent(object sender, EventArgs args)
        {
            // Unlike Prism's behavior, there is no CommandParameter or EventArgsConverter: the
            // command always gets the event args, or the value reached through
            // EventArgsParameterPath.
            object parameter = args;
            if (!string.IsNullOrEmpty(EventArgsParameterPath))
                foreach (var part in EventArgsParameterPath.Split('.'))
                    parameter = parameter?.GetType().GetRuntimeProperty(part)?.GetValue(parameter);
            if (Command?.CanExecute(parameter) == true) Command.Execute(parameter);
        }
    }
}
