/*
 * Bundles four lists into one object. AnNinhLst and TuyenTruyenLst share one element type, so only
 * the property tells them apart.
 */
using System.Collections.Generic;

namespace VelvoMex.Models
{
    public class AnNinhTratTuMain
    {
        public List<TruyNaToiPham_Lst_Result> ToiPhamLst { get; set; }
        public List<ThuTuc_Lst_Result> ThuTucLst { get; set; }
        public List<TinTucCongAn_Lst_Result> AnNinhLst{ get; set; }
        public List<TinTucCongAn_Lst_Result> TuyenTruyenLst { get; set; }
    }
}
