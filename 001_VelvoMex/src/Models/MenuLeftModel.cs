using Xamarin.Forms;

namespace VelvoMex.Models
{
    /// <summary>
    /// Holds a Xamarin.Forms Color, so this model depends on the Forms assembly and cannot be used
    /// outside it.
    /// </summary>
    public class MenuLeftModel
    {
        /// <summary>
        /// Mã Menu
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// Tên Menu
        /// </summary>
        public string TenChucNang { get; set; }

        /// <summary>
        /// Icon Menu
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Link Menu(nếu có)
        /// </summary>
        public string UrlPage { get; set; }
        /// <summary>
        /// Màu
        /// </summary>
        public Color Color { get; set; }
    }
}
