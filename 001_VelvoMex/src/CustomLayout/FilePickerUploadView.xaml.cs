/*
 * A reusable Xamarin.Forms view shows a titled file list with an option button, an upload spinner
 * and tap targets for selecting and deleting files. Bindable properties carry the title, items,
 * upload state and commands in from the hosting page. Property-changed callbacks push those values
 * onto named XAML elements, and the tap and click handlers forward user gestures to whichever
 * commands are bound. Apart from its bindable properties and the XAML elements, the view keeps no
 * state of its own.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilePickerUploadView : ContentView
    {
        /// <summary>
        /// TitleNamePropertyChanged copies each new title into spanName; a null title leaves the
        /// previous text in place.
        /// </summary>
        public static readonly BindableProperty TitleNameProperty = BindableProperty.Create(nameof(TitleName), typeof(string), typeof(FilePickerUploadView), default(string), BindingMode.OneWay, null, TitleNamePropertyChanged, null, null);

        /// <summary>
        /// Only the CLR setter below updates spanBatBuoc, so the marker follows values assigned
        /// through that property.
        /// </summary>
        static readonly BindableProperty IsBatBuocProperty =
               BindableProperty.Create(nameof(IsBatBuoc), typeof(bool), typeof(FilePickerUploadView), default(bool), BindingMode.OneWay);
        
        /// <summary>
        /// While true, the spinner runs and is shown and btnSelectOption is hidden; false reverses
        /// all three.
        /// </summary>
        public static readonly BindableProperty IsUploadProperty =
                  BindableProperty.Create(nameof(IsUpload), typeof(bool), typeof(FilePickerUploadView), default(bool), BindingMode.OneWay, null, IsUploadPropertyChanged, null, null);
      
        /// <summary>
        /// The callback hands each non-null collection to listFile, so setting null keeps the
        /// previously shown list.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
             BindableProperty.Create(nameof(ItemsSource), typeof(System.Collections.IEnumerable), typeof(FilePickerUploadView), default(string), BindingMode.TwoWay, null, ItemsSourcePropertyChanged, null, null);

        public static readonly BindableProperty TappedSelectOptionProperty =
            BindableProperty.Create(nameof(TappedSelectOption), typeof(ICommand), typeof(FilePickerUploadView), null);

        /// <summary>
        /// This string is the parameter passed to TappedSelectOption when the option button is
        /// clicked.
        /// </summary>
        public static readonly BindableProperty SelectOptionParamProperty =
                 BindableProperty.Create(nameof(SelectOptionParam), typeof(string), typeof(FilePickerUploadView), null);

        public static readonly BindableProperty TappedDeleteFileProperty =
          BindableProperty.Create(nameof(TappedDeleteFile), typeof(ICommand), typeof(FilePickerUploadView), null);

        public static readonly BindableProperty TappedSelectFileProperty =
                BindableProperty.Create(nameof(TappedSelectFile), typeof(ICommand), typeof(FilePickerUploadView), null);

        public FilePickerUploadView()
		{
			// Builds the named XAML elements (spanName, listFile, activityUpload, btnSelectOption
			// and the rest) that the setters and callbacks write to.
			InitializeComponent ();
		}

        public string TitleName
        {
            get { return (string)GetValue(TitleNameProperty); }
            set { SetValue(TitleNameProperty, value); }
        }

        public bool IsBatBuoc
        {
            get { return (bool)GetValue(IsBatBuocProperty); }
            set
            {
                SetValue(IsBatBuocProperty, value);
                // Appends " (*)" after the title when true and clears it when false.
                spanBatBuoc.Text = value ? " (*)" : "";
            }
        }

        public bool IsUpload
        {
            get { return (bool)GetValue(IsUploadProperty); }
            set { SetValue(IsUploadProperty, value); }
        }

        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        
        public ICommand TappedDeleteFile
        {
            get { return (ICommand)GetValue(TappedDeleteFileProperty); }
            set { SetValue(TappedDeleteFileProperty, value); }
        }

        public ICommand TappedSelectOption
        {
            get { return (ICommand)GetValue(TappedSelectOptionProperty); }
            set { SetValue(TappedSelectOptionProperty, value); }
        }

        public string SelectOptionParam
        {
            get { return (string)GetValue(SelectOptionParamProperty); }
            set { SetValue(SelectOptionParamProperty, value); }
        }

        public ICommand TappedSelectFile
        {
            get { return (ICommand)GetValue(TappedSelectFileProperty); }
            set { SetValue(TappedSelectFileProperty, value); }
        }
        static void ItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FilePickerUploadView)bindable;
            // Null values are ignored, so clearing the binding never clears the list control.
            if (view != null && newValue != null)
            {
                System.Collections.IEnumerable stickers = (System.Collections.IEnumerable)newValue;
                view.listFile.ItemsSource = stickers;
            }
        }

        static void IsUploadPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FilePickerUploadView)bindable;
            if (view != null && newValue != null)
            {
                // For example, IsUpload set to true starts and shows activityUpload and hides
                // btnSelectOption; setting it to false shows the button again.
                bool isUpload = (bool)newValue;
                view.activityUpload.IsRunningActivity = isUpload;
                view.activityUpload.IsVisible = isUpload;
                view.btnSelectOption.IsVisible = !isUpload;
            }
        }
        static void TitleNamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FilePickerUploadView)bindable;
            if (view != null && newValue != null)
            {
                // Any non-null value is shown via ToString.
                view.spanName.Text = newValue.ToString();
            }
        }

        private void TappedDeleteFile_Tapped(object sender, EventArgs e)
        {
            // With no command bound, the tap is ignored.
            if (TappedDeleteFile != null)
            {
                // The gesture recognizer delivers its CommandParameter as
                // TappedEventArgs.Parameter, and that value is forwarded unchanged to the command.
                TappedEventArgs tapEvent = (TappedEventArgs)e;
                TappedDeleteFile.Execute(tapEvent.Parameter);
            }
        }

        private void BtnSelectOption_Clicked(object sender, EventArgs e)
        {
            // Runs the bound command with SelectOptionParam, and does nothing when no command is
            // bound.
            if (TappedSelectOption != null)
            {
                TappedSelectOption.Execute(SelectOptionParam);
            }
        }

        private void TappedSelectFile_Tapped(object sender, EventArgs e)
        {
            if (TappedSelectFile != null)
            {
                // As with delete, the tapped element's gesture parameter is passed straight to the
                // bound command.
                TappedEventArgs tapEvent = (TappedEventArgs)e;
                TappedSelectFile.Execute(tapEvent.Parameter);
            }
        }
    }
}
