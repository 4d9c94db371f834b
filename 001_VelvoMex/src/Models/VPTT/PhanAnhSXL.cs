/*
 * Pairs two public list fields, PhanAnhToken and PhanAnhList, with no logic.
 */
using System.Collections.Generic;
using VelvoMex.Models.VPTT;

namespace VelvoMex.Models.VPTT
{
    public class PhanAnhSXL
    {
        public List<SauKhiGuiBaoCao> PhanAnhToken;
        public List<PhananhViPham> PhanAnhList;
    }
}
