/*
 * Container view that reacts to taps. When IsAnimation is true, it first starts a short
 * shrink-and-restore scale pulse. It then runs Command with CommandParameter and raises
 * TappedView. The animation is only started, not awaited, so the command and the event run while
 * the pulse is still playing.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.CustomLayout
{
    public class TappedViewAnimation : ContentView
    {
        public event EventHandler TappedView;
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(TappedViewAnimation), null);
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(TappedViewAnimation), null);
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        public static readonly BindableProperty IsAnimationProperty = BindableProperty.Create("IsAnimation", typeof(bool), typeof(TappedViewAnimation), true);
        public bool IsAnimation
        {
            get { return (bool)GetValue(IsAnimationProperty); }
            set { SetValue(IsAnimationProperty, value); }
        }
        public TappedViewAnimation()
        {
            InitView();
        }
        /// <summary>
        /// The view shrinks to 90% of its size, and the whole pulse lasts 250 ms.
        /// </summary>
        double animScale = 0.9;
        uint animTime = 250;
        private void InitView()
        {
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                if (IsAnimation)
                {
                    AnimationView();
                }
                if (Command != null)
                {
                    Command.Execute(CommandParameter);
                }
                // The event passes CommandParameter as its sender, not this view, so handlers that
                // need the view cannot get it from sender.
                TappedView?.Invoke(CommandParameter, new EventArgs());
            };
            GestureRecognizers.Add(tap);
        }
        private void AnimationView()
        {
            var animation = new Animation();
            // The first half scales from 1 down to animScale, and the second half returns it to 1.
            // With 250 ms in total, each half takes 125 ms.
            var animationSc0 = new Animation(v => Scale = v, 1, animScale);
            var animationSc1 = new Animation(v => Scale = v, animScale, 1);
            animation.Add(0, 0.5, animationSc0);
            animation.Add(0.5, 1, animationSc1);
            // Runs on this view with a 16 ms frame interval over animTime milliseconds.
            animation.Commit(this, "TappedViewAnimation", 16, animTime);
        }
    }
}
