// Part of the stand-in of the app's backend server: violation / public-order reports (VPTT) and likes.
using System.Text.Json.Nodes;

namespace VelvoMex.Server;

/// <summary>
/// Registers the violation report handlers on "viPham". The nearest-street lookup accepts a street
/// only within a squared distance of 0.01. A new report gets status 1 and yields one entry per VPTT
/// staff token, or a single entry with a null token when there is none. Searches filter by
/// category, ward, street and handled state (DXL/CXL, split by a fixed list of status ids) and are
/// paged. Replies go to "phanAnh" and notify the reporter's tokens when NguoiPhanHoi is given,
/// otherwise the staff. Likes are kept in the shared "likes" table.
/// </summary>
static class ViPham
{
    static readonly long[] DaXuLy = { 3, 4, 5, 10, 15, 19, 21 };

    public static void Map(Dictionary<string, Func<Ctx, object>> a)
    {
        a["GetDMLoaiPA"] = c => c.T("loaiPA");
        a["GetDMLoaiViPham"] = c => c.T("loaiViPham").Where(l => l.S("LoaiPA") == c.Arg);

        a["SearchGeoAPI"] = c =>
        {
            if (c.Dbl("X") is not double x || c.Dbl("Y") is not double y) return null;
            double Dist(JsonObject s) => Math.Pow(s["Lat"].GetValue<double>() - x, 2) + Math.Pow(s["Lng"].GetValue<double>() - y, 2);
            var near = c.T("streets").Where(s => s["Lat"] != null).OrderBy(Dist).FirstOrDefault();
            if (near == null || Dist(near) > 0.01) return null;
            var w = c.S.Find("wards", "PhuongID", near.S("PhuongID"));
            return new
            {
                phuongID = near.S("PhuongID"), tenPhuong = w?.S("TenPhuong"),
                listDuongPhuong = c.T("streets").Where(s => s.S("PhuongID") == near.S("PhuongID") && s["Lat"] != null).OrderBy(Dist).Select(s => new { chonDuongID = s.L("DuongID"), tenDuong = s.S("TenDuong") })
            };
        };

        a["BaoCaoViPham"] = c =>
        {
            var id = c.S.NextId("viPham", "ViPhamID");
            var loaiPA = c.I("LoaiPA");
            var ids = c.F("LoaiViPhamID").Trim(',');
            var ten = c.F("TenLoaiViPham").Trim(',');
            if (ten == "") ten = string.Join(", ", c.T("loaiViPham").Where(l => ids.Split(',').Contains(l.S("LoaiViPhamID"))).Select(l => l.S("TenLoaiViPham")));
            var viTri = c.Fn("ViTriLocation") ?? string.Join(", ", new[] { $"{c.F("SoNha")} {c.F("TenDuong")}".Trim(), c.F("TenPhuong"), c.F("TenQuan") }.Where(s => s != ""));
            var o = new JsonObject
            {
                ["ViPhamID"] = id, ["LoaiPA"] = loaiPA, ["TenLoaiPA"] = c.S.Find("loaiPA", "ID", loaiPA)?.S("TenLoai"), ["LoaiViPhamID"] = ids, ["TenLoaiViPham"] = ten,
                ["PhuongID"] = c.I("PhuongID"), ["TenPhuong"] = c.Fn("TenPhuong"), ["QuanID"] = c.I("QuanID"), ["TenQuan"] = c.Fn("TenQuan"),
                ["DuongID"] = c.I("DuongID"), ["TenDuong"] = c.Fn("TenDuong"), ["SoNha"] = c.Fn("SoNha"), ["ViTri"] = viTri, ["GPS_lat"] = c.Dbl("GPS_lat"), ["GPS_lng"] = c.Dbl("GPS_lng"),
                ["NoiDungPhanAnh"] = c.Fn("NoiDungPhanAnh"), ["NoiDungPhanAnh_NguoiDan"] = c.Fn("NoiDungPhanAnh"), ["NguoiPhanAnh"] = c.Fn("NguoiPhanAnh"),
                ["EmailNguoiPhanAnh"] = c.Fn("EmailNguoiPhanAnh"), ["DienThoaiNguoiPhanAnh"] = c.Fn("DienThoaiNguoiPhanAnh"),
                ["URL1"] = Url(c.F("URL1")), ["URL2"] = Url(c.F("URL2")), ["URL3"] = Url(c.F("URL3")), ["Imei"] = c.Fn("Imei"),
                ["ThoiGianPhanAnh"] = J.Iso(DateTime.Now), ["TinhTrangID"] = 1, ["TenTinhTrang"] = TenTinhTrang(c, 1), ["Hailong"] = false
            };
            c.T("viPham").Add(o);
            var msg = $"Gửi phản ánh thành công. Mã phản ánh của bạn là {id}.";
            return c.S.StaffTokens("VPTT").DefaultIfEmpty(null).Select(t => new { ViPhamID = id, ThongBao = msg, Token = t });
        };

        a["TraCuuViPham"] = c => J.Page(Loc(c).Where(v => v.S("Imei") == c.F("Imei")), c.F("PageIndex"), c.F("PageSize")).Select(v => Chi(c, v, c.F("Imei")));
        a["TraCuuAll_VPTT"] = c =>
        {
            DateTime? tu = c.Day("TuNgay"), den = c.Day("DenNgay")?.AddDays(1);
            return J.Page(Loc(c).Where(v => (tu == null || v.D("ThoiGianPhanAnh") >= tu) && (den == null || v.D("ThoiGianPhanAnh") < den)), c.F("PageIndex"), c.F("PageSize")).Select(v => Chi(c, v, ""));
        };
        a["ViPhamDetail_VPTT"] = c => Get(c) is { } v ? Chi(c, v, c.F("imei")) : null;
        a["ViPhamDetail_PhanAnhLst_VPTT"] = c => Get(c) is { } v ? new { Vipham = Chi(c, v, c.F("imei")), Phananh = HoiDap(c, v) } : null;

        a["PhanAnhIns"] = c =>
        {
            if (Get(c) is not { } v) return null;
            if (c.F("NoiDung") != "")
                c.T("phanAnh").Add(new JsonObject
                {
                    ["Id"] = c.S.NextId("phanAnh", "Id"), ["ViPhamID"] = v.L("ViPhamID"), ["TenNguoiPhanAnh"] = c.Fn("TenNguoiPhanAnh"), ["ThongTinLienLac"] = c.Fn("ThongTinLienLac"),
                    ["NoiDung"] = c.F("NoiDung"), ["NgayPhanAnh"] = J.Iso(DateTime.Now), ["NguoiPhanHoi"] = c.Fn("NguoiPhanHoi"), ["PhuongID"] = c.I("PhuongID"), ["IsTraLoiPhanAnh"] = c.Bo("IsTraLoiPhanAnh")
                });
            var tokens = c.Fn("NguoiPhanHoi") != null ? c.S.TokensOf(v.S("Imei")) : c.S.StaffTokens("VPTT");
            return new { PhanAnhToken = tokens.Select(t => new { ViPhamID = v.L("ViPhamID"), Token = t }), PhanAnhList = HoiDap(c, v) };
        };

        a["ViPham_Like_UnLike"] = c =>
        {
            if (Get(c) is not { } v) return null;
            var (n, mine) = Like(c, "ViPham", v.S("ViPhamID"), c.F("Imei"), c.Bo("IsLike"));
            return new { intLike = n, isLike = mine };
        };
        a["ViPhamUpDateHaiLong"] = c =>
        {
            if (Get(c) is not { } v) return 0;
            v["Hailong"] = true;
            return 1;
        };
        a["ViPhamXoa"] = c =>
        {
            var v = c.S.Find("viPham", "ViPhamID", c.Arg);
            if (v == null || v.B("Deleted") || v.L("TinhTrangID") != 1) return 0;
            v["Deleted"] = true;
            return 1;
        };
    }

    public static (int Count, bool Mine) Like(Ctx c, string kind, string id, string imei, bool? set)
    {
        var l = c.T("likes");
        bool Of(JsonObject x) => x.S("K") == kind && x.S("ID") == id;
        var mine = l.FirstOrDefault(x => Of(x) && x.S("Imei") == imei && imei != "");
        if (set == true && mine == null && imei != "") l.Add(mine = new JsonObject { ["K"] = kind, ["ID"] = id, ["Imei"] = imei });
        if (set == false && mine != null) { l.Remove(mine); mine = null; }
        return (l.Count(Of), mine != null);
    }

    static string Url(string p) => p == "" ? null : "/" + p.TrimStart('/');
    static string TenTinhTrang(Ctx c, long id) => c.S.Find("tinhTrangVP", "ID", id)?.S("Ten");
    static JsonObject Get(Ctx c) => c.T("viPham").FirstOrDefault(v => v.S("ViPhamID") == c.F("ViPhamID") && !v.B("Deleted"));

    static IEnumerable<JsonObject> Loc(Ctx c)
    {
        var loai = c.F("LoaiViPhamID").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        bool Eq(JsonObject v, string k) => c.I(k) is not long x || x == 0 || v.L(k) == x;
        return c.T("viPham").Where(v => !v.B("Deleted") && Eq(v, "LoaiPA") && Eq(v, "PhuongID") && Eq(v, "DuongID")
                && (loai.Length == 0 || (v.S("LoaiViPhamID") ?? "").Split(',').Intersect(loai).Any())
                && c.F("TinhTrang").ToUpperInvariant() switch { "DXL" => DaXuLy.Contains(v.L("TinhTrangID")), "CXL" => !DaXuLy.Contains(v.L("TinhTrangID")), _ => true })
            .OrderByDescending(v => v.D("ThoiGianPhanAnh"));
    }

    static JsonObject Chi(Ctx c, JsonObject v, string imei)
    {
        var (n, mine) = Like(c, "ViPham", v.S("ViPhamID"), imei, null);
        return v.Copy().Set(("IsLike", mine), ("SoLuotLike", n), ("TenTinhTrang", TenTinhTrang(c, v.L("TinhTrangID")) ?? v.S("TenTinhTrang")));
    }

    static IEnumerable<JsonObject> HoiDap(Ctx c, JsonObject v) => c.T("phanAnh").Where(p => p.S("ViPhamID") == v.S("ViPhamID")).OrderBy(p => p.D("NgayPhanAnh"));
}
