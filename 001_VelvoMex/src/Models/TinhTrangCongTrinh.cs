/*
 * Status codes with explicit values 2, 3 and 5; other numbers have no name here.
 */
namespace VelvoMex.Models
{
    public enum TinhTrangCongTrinh
    {
        HenXacMinh = 2,
        XacMinh = 3,
        CapGiay = 5
    }
}
