/*
 * Holds one category entry. IsActive and BackColor are set through the base class's SetProperty,
 * while the other members are plain auto-properties.
 */
using Xamarin.Forms;

namespace VelvoMex.Models.VPTT
{
    public class DMLoaiPA : ObservableProperty
    {
        public long ID { get; set; }
        public string MaLoai { get; set; }
        public string TenLoai { get; set; }
        public string MoTa { get; set; }
        public string Image { get; set; }
        public string UrlPage_XF { get; set; }
        private bool _isActive;
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                SetProperty(ref _isActive, value);
            }
        }

        /// <summary>
        /// Every new instance starts with the color #AAD6FF until BackColor is assigned.
        /// </summary>
        private Color _backColor = Color.FromHex("#AAD6FF");
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                SetProperty(ref _backColor, value);
            }
        }
        public string LoaiPAGroup { get; set; }
    }
}
