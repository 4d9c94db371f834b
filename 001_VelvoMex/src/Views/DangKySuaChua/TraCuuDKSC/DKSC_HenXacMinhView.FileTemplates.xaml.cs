/*
 * Builds, in code, the row templates for the page's file lists. Each nested holder keeps a
 * reference to the page and produces content from a page method. Both file templates share one row
 * builder and differ only in the command path. That path is resolved against listDKSC, so a tap
 * reaches a command on the list's binding context rather than on the file item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.Views.DangKySuaChua.TraCuuDKSC
{
	public partial class DKSC_HenXacMinhView : ContentPage
	{
		private object LoadItemTemplate() => new DKSCItemTemplate { root = this, parentValues = new object[] { listDKSC, this } }.LoadDataTemplate();

		private sealed partial class DKSCItemTemplate
		{
			internal DKSC_HenXacMinhView root;
			internal object[] parentValues;
		}

		private sealed class FileDinhKemTemplate
		{
			internal DKSC_HenXacMinhView root;
			internal object[] parentValues;
			internal object LoadDataTemplate() => root.CreateTapTinDinhKiemTemplate().CreateContent();
		}

		private sealed class FileXacMinhTemplate
		{
			internal DKSC_HenXacMinhView root;
			internal object[] parentValues;
			internal object LoadDataTemplate() => root.CreateTapTinDinhKiemXMTemplate().CreateContent();
		}

		private DataTemplate CreateTapTinDinhKiemTemplate()
		{
			return new DataTemplate(() => CreateTapTinRow("BindingContext.TapTinDinhKiem"));
		}

		private DataTemplate CreateTapTinDinhKiemXMTemplate()
		{
			return new DataTemplate(() => CreateTapTinRow("BindingContext.TapTinDinhKiemXM"));
		}

		private Grid CreateTapTinRow(string commandPath)
		{
			var grid = new Grid
			{
				Margin = new Thickness(10, 0, 0, 3)
			};
			// The fixed 30-unit column holds the icon, and the name takes the remaining width.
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

			var name = new Label
			{
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(name, 1);
			name.SetBinding(Label.TextProperty, "IMGShow");

			var tap = new TapGestureRecognizer();
			// With listDKSC as the source, "BindingContext.X" names a command on the list's
			// context, not on the row's.
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: listDKSC));
			// "." passes the row's own item as the command parameter.
			tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
			name.GestureRecognizers.Add(tap);
			grid.Children.Add(name);

			return grid;
		}

		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			// This is reached when the page lacks the key, and the indexer throws if the
			// application lacks it too.
			return Application.Current.Resources[key];
		}
	}
}
