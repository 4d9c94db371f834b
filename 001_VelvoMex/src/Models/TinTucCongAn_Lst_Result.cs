/*
 * News item model. Only the like count raises change notifications, through the ObservableProperty
 * base class.
 */
using System;
namespace VelvoMex.Models
{
    /// <summary>
    /// Every property except luotLike is a plain auto-property, so changing TieuDe or LuotShare
    /// raises nothing from this class.
    /// </summary>
    public class TinTucCongAn_Lst_Result : ObservableProperty
    {
        public long ID { get; set; }
        public string TieuDe { get; set; }
        public string NoiDung { get; set; }
        public string NoiDungRutGon { get; set; }
        public System.Nullable<System.DateTime> NgayGioPostTin { get; set; }
        public System.Nullable<long> LuotShare { get; set; }
        public string HinhDaiDien { get; set; }
        public System.Nullable<int> LoaiTinTuc { get; set; }
        long _luotLike;
        /// <summary>
        /// Writes go through SetProperty with the _luotLike backing field, which lets a bound view
        /// see an updated like count.
        /// </summary>
        public long luotLike { get { return _luotLike; } set { SetProperty(ref _luotLike, value); } }
    }
}
