// Part of the stand-in of the app's backend server: police (ANTT: wanted persons, tips, news), district news, news likes, voters' opinions.
using System.Text.Json.Nodes;

namespace VelvoMex.Server;

static class AnNinh
{
    public static void Map(Dictionary<string, Func<Ctx, object>> a)
    {
        a["AnNinhTratTu_AllModule"] = c => new
        {
            ToiPhamLst = c.T("truyNa").OrderByDescending(t => t.D("NgayQuyetDinh")).Take(5),
            ThuTucLst = c.T("thuTuc").Where(t => t.L("PhanLoai") == 2).OrderBy(t => t.L("ThuTu_ThuTuc")).Take(5)
                .Select(t => new { ThuTucID = t.L("ThuTucID"), MaThuTuc = t.S("MaThuTuc"), TenThuTuc = t.S("TenThuTuc"), ImageURL = t.S("ImageURL") }),
            AnNinhLst = Tin(c, t => t.L("LoaiTinTuc") == 2, "CongAn").Take(5),
            TuyenTruyenLst = Tin(c, t => t.L("LoaiTinTuc") == 1, "CongAn").Take(5)
        };
        a["DanhSachTinTucCongAn"] = c => J.Page(Tin(c, t => t.L("LoaiTinTuc") is 1 or 2 && (c.F("LoaiTinTuc") == "" || t.S("LoaiTinTuc") == c.F("LoaiTinTuc"))
            && t.S("ID") != c.F("ID") && t.Has(c.F("NoiDung"), "TieuDe", "NoiDung"), "CongAn"), c.F("PageNum"), c.F("PageSize"));
        a["DanhSachTinTucZentaVan"] = c => J.Page(Tin(c, t => t.L("LoaiTinTuc") == 3 && (c.I("DonViThucHienID") is not long d || d == 0 || t.L("DonViThucHienID") == d)
            && t.S("ID") != c.F("ID") && t.Has(c.F("NoiDung"), "TieuDe", "NoiDung"), "ZentaVan"), c.F("PageNum"), c.F("PageSize"));
        a["TinTucZentaVan_GetByID"] = c => Tin(c, t => t.L("LoaiTinTuc") == 3 && t.S("ID") == c.Arg, "ZentaVan").FirstOrDefault();
        a["DanhSachDanhMuc"] = c => c.T("danhMucTin");
        foreach (var k in new[] { "CongAn", "ZentaVan" })
        {
            a[$"TinTuc{k}_Like_UnLike"] = c => Like(c, k, c.Bo("IsLike"));
            a[$"TinTuc{k}_GetSoLuotLike_CheckLike"] = c => Like(c, k, null);
        }

        a["DanhSachTruyNa"] = c => J.Page(c.T("truyNa").Where(t => t.Has(c.F("NoiDung"), "TenToiPham", "BietDanh", "HanhViViPham", "QueQuan")).OrderByDescending(t => t.D("NgayQuyetDinh")), c.F("PageIndex"), c.F("PageSize"));
        a["BaoTinCongAn"] = c =>
        {
            if (c.S.Find("truyNa", "Id", c.F("CongAnID")) is not { } t) return new[] { new { ThongBao = "Không tìm thấy đối tượng truy nã.", Token = (string)null, TinID = (string)null } };
            var id = c.S.NextId("baoTin", "TinID");
            c.T("baoTin").Add(new JsonObject
            {
                ["TinID"] = id, ["CongAnID"] = t.L("Id"), ["HoTenNguoiBaoCao"] = c.Fn("HoTenNguoiBaoCao"), ["SoDienThoaiNguoiBaoCao"] = c.Fn("SoDienThoaiNguoiBaoCao"),
                ["NoiDung"] = c.Fn("NoiDung"), ["TrangThai"] = c.Fn("TrangThai"), ["Imei"] = c.Fn("Imei"), ["SoDTNgam"] = c.Fn("SoDTNgam"), ["CarrierName"] = c.Fn("CarrierName"),
                ["SimSerialNumber"] = c.Fn("SimSerialNumber"), ["Ngay"] = J.Iso(DateTime.Now)
            });
            var msg = $"Cảm ơn bạn đã cung cấp thông tin về đối tượng {t.S("TenToiPham")}. Mã tin báo: {id}.";
            return c.S.StaffTokens("ANTT").DefaultIfEmpty(null).Select(k => new { ThongBao = msg, Token = k, TinID = id.ToString() });
        };

        a["GetLinhVucAll"] = c => c.T("linhVucCuTri").Where(l => l.L("isActive") == 1);
        a["YKienCuTri"] = c =>
        {
            if (c.F("noiDungGui") == "" || c.F("tenNguoiGui") == "") return false;
            var lv = c.S.Find("linhVucCuTri", "id", c.F("linhVucID"));
            c.T("yKien").Add(new JsonObject
            {
                ["TinNongID"] = c.S.NextId("yKien", "TinNongID"), ["TenTinNong"] = c.Fn("tenTinhNong"), ["NgayNhan"] = J.Iso(DateTime.Now), ["TenNguoiGui"] = c.F("tenNguoiGui"),
                ["Email"] = c.Fn("email"), ["DienThoai"] = c.Fn("dienThoai"), ["DiaChi"] = c.Fn("diaChi"), ["NoiDungGui"] = c.F("noiDungGui"), ["LinhVucID"] = lv?.L("id"),
                ["TenLinhVuc"] = lv?.S("tenLinhVuc"), ["DonViID"] = c.I("donViID"), ["TinhTrangID"] = 1, ["TenTinhTrang"] = "Đã tiếp nhận", ["Imei"] = c.Fn("imei")
            });
            return true;
        };
        a["GetYKienCuTriAll"] = c => J.Page(c.T("yKien").Where(y => y.S("Imei") == c.F("imei") && c.F("imei") != "").OrderByDescending(y => y.D("NgayNhan")), c.F("PageNum"), c.F("PageSize"));
        a["App_YKienCuTri_ChiTiet"] = c => c.S.Find("yKien", "TinNongID", c.Arg);
    }

    static IEnumerable<JsonObject> Tin(Ctx c, Func<JsonObject, bool> where, string kind) => c.T("tinTuc").Where(where).OrderByDescending(t => t.D("NgayGioPostTin"))
        .Select(t => t.Copy().Set(("luotLike", ViPham.Like(c, "TinTuc" + kind, t.S("ID"), "", null).Count)));

    static object Like(Ctx c, string kind, bool? set)
    {
        var t = c.S.Find("tinTuc", "ID", c.F("ID"));
        if (t == null || (t.L("LoaiTinTuc") == 3) != (kind == "ZentaVan")) return null;
        var (n, mine) = ViPham.Like(c, "TinTuc" + kind, t.S("ID"), c.F("Imei"), set);
        return new { intLike = n, isLike = mine };
    }
}
