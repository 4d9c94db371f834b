/*
 * Pairs one ViPhamDetail with an observable list of its PhananhViPham entries.
 */
using System.Collections.ObjectModel;

namespace VelvoMex.Models.VPTT
{
    public class PhanAnhClass
    {
        public ViPhamDetail Vipham { get; set; }
        public ObservableCollection<PhananhViPham> Phananh { get; set; }
    }
}
