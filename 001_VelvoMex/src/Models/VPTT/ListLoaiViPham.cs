/*
 * Selectable type entry: ID, name and LoaiPA are plain, while Icon, IsSelected and both colours
 * notify, so a list can restyle an item when its selection flips.
 */
using Xamarin.Forms;

namespace VelvoMex.Models.VPTT
{
    public class ListLoaiViPham : ObservableProperty
    {
        public int LoaiViPhamID { get; set; }
        public string TenLoaiViPham { get; set; }
        public int? LoaiPA { get; set; }

        string _icon, _color;
        bool _isSelected;
        Color _colorTextHanhVi;
        public string Icon { get => _icon; set => SetProperty(ref _icon, value); }
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        /// <summary>
        /// A colour held as a string, unlike ColorTextHanhVi, which is a Xamarin.Forms Color.
        /// </summary>
        public string Color { get => _color; set => SetProperty(ref _color, value); }
        public Color ColorTextHanhVi { get => _colorTextHanhVi; set => SetProperty(ref _colorTextHanhVi, value); }
    }
}
