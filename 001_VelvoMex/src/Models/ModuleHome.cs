/*
 * Three module descriptors. ListModule places a module by Row and Col strings. ArrayModulePage
 * keeps its colour as a string and ViTri as an int, while ArrayModulePage_Old holds a
 * Xamarin.Forms.Color and ViTri as a string.
 */
namespace VelvoMex.Models
{
    public class ListModule
    {
        public string ID { get; set; }
        public string TenModule { get; set; }
        public string Icon { get; set; }
       /// <summary>
       /// Vị trí dòng
       /// </summary>
        public string Row { get; set; }
        /// <summary>
        /// Vị trí cột
        /// </summary>
        public string Col { get; set; }
    }

    public class ArrayModulePage
    {
        public string ID { get; set; }
        public string Image { get; set; }
        public string Title { get; set; }
        public string ModuleColor { get; set; }
        public string UrlPage { get; set; }
        /// <summary>
        /// As an int, ViTri compares numerically, so 2 sorts before 10. The string ViTri in
        /// ArrayModulePage_Old would put "10" before "2".
        /// </summary>
        public int ViTri { get; set; }
    }
    public class ArrayModulePage_Old
    {
        public string ID { get; set; }
        public string Image { get; set; }
        public string Title { get; set; }
        public Xamarin.Forms.Color ModuleColor { get; set; }
        public string UrlPage { get; set; }
        public string ViTri { get; set; }
    }
}
