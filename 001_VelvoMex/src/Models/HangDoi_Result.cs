/*
 * One row with an int key Idx and nullable int links KhuVuc_Idx and ManHinh_Idx. SoTT is a string,
 * so it keeps its text exactly as sent.
 */
using System;

namespace VelvoMex.Models
{
    public class HangDoi_Result
    {
        public int Idx { get; set; }
        public string Ten { get; set; }
        public Nullable<int> TinhTrang { get; set; }
        public Nullable<int> KhuVuc_Idx { get; set; }
        public string Loai { get; set; }
        public string SoTT { get; set; }
        public Nullable<int> ManHinh_Idx { get; set; }
        public string NoiDungTinNhan { get; set; }
        public string DauSoSMS { get; set; }
    }
}
