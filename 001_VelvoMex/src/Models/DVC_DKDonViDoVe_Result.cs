/*
 * Plain result row whose Tokens list stays null unless assigned, so enumerating it needs a null
 * check; the creation date appears both typed and preformatted.
 */
using System;
using System.Collections.Generic;

namespace VelvoMex.Models
{
    public class DVC_DKDonViDoVe_Result
    {
        public string TenChuDat { get; set; }
        public string DiaChiChuDat { get; set; }
        public string SoDT { get; set; }
        public string SoTo { get; set; }
        public string SoThua { get; set; }
        public string TenDonViThietKe { get; set; }
        public DateTime? NgayTao { get; set; }
        public string NgayTaoStr { get; set; }
        public List<string> Tokens { get; set; }
    }
}
