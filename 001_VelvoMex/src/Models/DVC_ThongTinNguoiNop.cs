/*
 * Form model where only HoTen and SoDT raise PropertyChanged through SetProperty; the other
 * properties are plain auto-properties, so bindings to them do not refresh when code changes them.
 */
namespace VelvoMex.Models
{
    public class DVC_ThongTinNguoiNop : ObservableProperty
    {
        string _hoTen, _soDT;
        public string HoTen { get => _hoTen; set => SetProperty(ref _hoTen, value); }
        public string socmnd { get; set; }
        public string SoDT { get => _soDT; set => SetProperty(ref _soDT, value); }
        public string DiaChi { get; set; }
        public string SoTo { get; set; }
        public string SoThua { get; set; }
        public string SoNha { get; set; }
        public long? DuongID { get; set; }
        public string TenDuong { get; set; }
        public long? PhuongID { get; set; }
        public string TenPhuong { get; set; }
        public bool IsHoSo { get; set; }
    }
}
