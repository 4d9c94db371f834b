/*
 * Page that listens for drag events from its MainPageViewModel and, after each drag, records every
 * list item's position in the app's properties, keyed by item ID, and in the serialized list
 * stored under "LocalModule".
 */
using VelvoMex.Models;
using VelvoMex.ViewModels;
using Newtonsoft.Json;
using Sharpnado.Presentation.Forms.RenderedViews;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.HomePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VelroVel : ContentPage
    {
        public VelroVel()
        {
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The handler is attached only when a binding context is set; a context that is
                // not a MainPageViewModel makes the cast null, and the resulting exception lands
                // in the catch below.
                if (BindingContext != null)
                {
                    (BindingContext as MainPageViewModel).DragItem += DragItem_Event;
                }
            }
            catch (Exception)
            {
                System.Diagnostics.Debugger.Break();
            }
        }


        private async void DragItem_Event(object sender, EventArgs e)
        {
            try
            {
                // Positions are read 100 ms after the event, so they reflect ItemsSource as it
                // stands then.
                await Task.Delay(100);
                List<ArrayModulePage> _Detail = (List<ArrayModulePage>)DraggableListView.ItemsSource;

                if (_Detail != null)
                {
                    // Each item's index becomes its position: an item dragged to the top gets 0,
                    // stored in ViTri and under its ID.
                    for (int i = 0; i < _Detail.Count(); i++)
                    {
                        Application.Current.Properties[_Detail[i].ID] = i;
                        _Detail[i].ViTri = i;
                    }

                    // The list is serialized after the loop, so the JSON carries the new ViTri
                    // values; it replaces LocalModule only when that key already exists.
                    if (Application.Current.Properties.ContainsKey("LocalModule"))
                    {
                        Application.Current.Properties["LocalModule"] = JsonConvert.SerializeObject(_Detail);
                    }

                }

            }
            catch (Exception ex)
            {
                if (ex.Source != null)
                    Console.WriteLine("IOException source: {0}", ex.Source);
                System.Diagnostics.Debugger.Break();
            }
        }

    }
}
