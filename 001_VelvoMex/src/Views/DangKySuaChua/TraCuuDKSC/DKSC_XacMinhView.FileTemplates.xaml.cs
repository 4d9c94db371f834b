/*
 * Builds in code the row templates for the page's two lists of attached files, one for the
 * registration and one for the verification. Both share one builder that differs only in which
 * command it binds. Small nested holder classes keep a reference to the page so they can call its
 * template factories. Each row shows an icon glyph and the file name, and tapping the name runs
 * the bound command with that row's item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using VelvoMex.Views;
using VelvoMex.Views.Modal;
using VelvoMex.Services.InfiniteScrolling;
using Prism.Services;
using System.Net.Http;
using Newtonsoft.Json;



namespace VelvoMex.Views.DangKySuaChua.TraCuuDKSC
{
    public partial class DKSC_XacMinhView : ContentPage
    {
        /// <summary>
        /// The page is set as root before LoadDataTemplate runs, so that template can reach the
        /// page's members.
        /// </summary>
        private object LoadItemTemplate() => new DKSCItemTemplate { root = this }.LoadDataTemplate();

        private sealed partial class DKSCItemTemplate { internal DKSC_XacMinhView root; }

        private sealed class FileDinhKemTemplate
        {
            internal DKSC_XacMinhView root;
            /// <summary>
            /// CreateContent runs the DataTemplate factory again, so each call builds a new grid
            /// rather than reusing one.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateTapTinDinhKiemTemplate().CreateContent();
        }

        private sealed class FileXacMinhTemplate
        {
            internal DKSC_XacMinhView root;
            internal object LoadDataTemplate() => root.CreateTapTinDinhKiemXMTemplate().CreateContent();
        }

        // Row template for the registration's attached files.
        private DataTemplate CreateTapTinDinhKiemTemplate()
        {
            return CreateAttachmentTemplate("BindingContext.TapTinDinhKiem");
        }

        // Row template for the verification's attached files.
        private DataTemplate CreateTapTinDinhKiemXMTemplate()
        {
            return CreateAttachmentTemplate("BindingContext.TapTinDinhKiemXM");
        }

        /// <summary>
        /// The command path is resolved against listDKSC, not against the row, because a row's
        /// binding context is a file item and the command comes from the list's own BindingContext.
        /// </summary>
        private DataTemplate CreateAttachmentTemplate(string commandPath)
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid { Margin = new Thickness(10, 0, 0, 3) };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var icon = new Label
                {
                    Text = "attach_file",
                    TextColor = Color.Gray,
                    FontSize = 18,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = (OnPlatform<string>)FindResource("MaterialIcons")
                };
                grid.Children.Add(icon);

                var fileName = new Label { VerticalOptions = LayoutOptions.Center };
                Grid.SetColumn(fileName, 1);
                // IMGShow is read from each row's item.
                fileName.SetBinding(Label.TextProperty, "IMGShow");

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: listDKSC));
                // The "." path passes the whole row item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                fileName.GestureRecognizers.Add(tap);
                grid.Children.Add(fileName);

                return grid;
            });
        }

        /// <summary>
        /// The page's resources are checked first, then the application's. Null is returned when
        /// neither has the key or there is no current application.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
