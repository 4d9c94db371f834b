/*
 * Search and paging parameters. Every filter except TinhTrangID is nullable, so unset values stay
 * null.
 */
using System;

namespace VelvoMex.Models
{
    public class SearchAll_imei
    {
        public string imei { get; set; }
        public Nullable<long> UserID { get; set; }
        /// <summary>
        /// TinhTrangID is a plain int, so it is 0 when not set, unlike the nullable filters around
        /// it.
        /// </summary>
        public int TinhTrangID { get; set; }
        public Nullable<int> PhuongXaID { get; set; }
        public Nullable<int> DuongID { get; set; }
        public System.Nullable<DateTime> TuNgay { get; set; }
        public System.Nullable<DateTime> DenNgay { get; set; }
        /// <summary>
        /// PageNum and PageSize are nullable, so an unset page is sent as null, not 0.
        /// </summary>
        public System.Nullable<int> PageNum { get; set; }
        public System.Nullable<int> PageSize { get; set; }
        public string Keyword { get; set; }
    }
}
