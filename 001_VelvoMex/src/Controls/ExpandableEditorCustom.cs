/*
 * Extends Editor with two flags that only the renderer reads: HasRoundedCorner is off by default
 * and IsLineBottom is on.
 */
using Xamarin.Forms;

namespace VelvoMex.Controls
{
    // Editor that grows with its text; HasRoundedCorner and IsLineBottom are read by its renderer.
    public class ExpandableEditorCustom : Editor
    {
        public static readonly BindableProperty HasRoundedCornerProperty = BindableProperty.Create(nameof(HasRoundedCorner), typeof(bool), typeof(ExpandableEditorCustom), false);
        public static readonly BindableProperty IsLineBottomProperty = BindableProperty.Create(nameof(IsLineBottom), typeof(bool), typeof(ExpandableEditorCustom), true);

        public ExpandableEditorCustom()
        {
            // TextChanges makes the editor re-measure as text is typed, so it grows instead of
            // scrolling. It is set in the constructor, so a value given in XAML still overrides
            // it.
            AutoSize = EditorAutoSizeOption.TextChanges;
        }

        public bool HasRoundedCorner
        {
            get { return (bool)GetValue(HasRoundedCornerProperty); }
            set { SetValue(HasRoundedCornerProperty, value); }
        }

        public bool IsLineBottom
        {
            get { return (bool)GetValue(IsLineBottomProperty); }
            set { SetValue(IsLineBottomProperty, value); }
        }
    }
}
