/*
 * Location lookup reply: a ward ID string plus a list of street entries with nullable IDs.
 */
using System.Collections.Generic;

namespace VelvoMex.Models.VPTT
{
    public class GeoLocationReciveClass
    {
        public string phuongID { get; set; }
        public List<ListDuongPhuong> listDuongPhuong { get; set; }
    }

    public class ListDuongPhuong
    {
        public int? chonDuongID { get; set; }
    }
}
