/*
 * Detail of one submitted record in three classes: the header fields, a list of named fields each
 * holding a type string and a value string, and a list of file name and URL pairs. Both lists are
 * null until assigned.
 */
using System;
using System.Collections.Generic;

namespace VelvoMex.Models
{
    public class DVC_HoSoDaNop_Detail_Result
    {
        public string TenThuTuc { get; set; }
        public string HoTen { get; set; }
        public string DiaChi { get; set; }
        public string TenTinhTrang { get; set; }
        public DateTime? NgayTao { get; set; }
        public string NgayTaoStr { get; set; }
        public List<DVC_HoSoDaNop_Field> Fields { get; set; }
        public List<DVC_HoSoDaNop_File> Files { get; set; }
    }

    public class DVC_HoSoDaNop_Field
    {
        public string FieldName { get; set; }
        public string Type { get; set; }
        public string GiaTri { get; set; }
    }

    public class DVC_HoSoDaNop_File
    {
        public string TenFile { get; set; }
        public string URLFile { get; set; }
    }
}
