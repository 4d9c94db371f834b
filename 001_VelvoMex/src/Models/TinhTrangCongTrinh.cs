namespace VelvoMex.Models
{
    public enum TinhTrangCongTrinh
    {
        HenXacMinh = 3,
        XacMinh = 4,
        CapGiay = 5
    }
}
