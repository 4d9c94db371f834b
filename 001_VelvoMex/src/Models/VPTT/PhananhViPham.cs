/*
 * Message entry whose content fields are plain, while its layout values, a margin and side as
 * strings, a grid column and three colours, notify, so code can set the look after loading and a
 * bound view updates.
 */
using System;
using Xamarin.Forms;

namespace VelvoMex.Models.VPTT
{
    public class PhananhViPham : ObservableProperty
    {
        public string TenNguoiPhanAnh { get; set; }
        public string ThongTinLienLac { get; set; }
        public string NoiDung { get; set; }
        public DateTime NgayPhanAnh { get; set; }
        public string NguoiPhanHoi { get; set; }

        string _margin, _side;
        int _gridColunm;
        Color _color, _colorText, _colorTextTime;
        public string Margin { get => _margin; set => SetProperty(ref _margin, value); }
        public string Side { get => _side; set => SetProperty(ref _side, value); }
        /// <summary>
        /// Reads 0 until set.
        /// </summary>
        public int GridColunm { get => _gridColunm; set => SetProperty(ref _gridColunm, value); }
        public Color Color { get => _color; set => SetProperty(ref _color, value); }
        public Color ColorText { get => _colorText; set => SetProperty(ref _colorText, value); }
        public Color ColorTextTime { get => _colorTextTime; set => SetProperty(ref _colorTextTime, value); }
    }
}
