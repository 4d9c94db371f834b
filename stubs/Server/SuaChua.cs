// Part of the stand-in of the app's backend server: house repair registrations (DKSC).
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace VelvoMex.Server;

/// <summary>
/// Registers the house repair handlers on the "congTrinh" table. An insert takes the next id and
/// status 1, logs a step in "quaTrinhDKSC", and returns one notice per DKSC staff member. Update
/// and soft delete only act while the status is 1. Listing filters by imei, status, ward, street,
/// day range and keyword, newest first, and is paged. Out adds display fields and file lists built
/// from ☺-joined paths.
/// </summary>
static class SuaChua
{
    static readonly string[] Chu = { "TenNguoiGui", "SdtNguoiGui", "DiaChiNguoiGui", "ImeiNguoiGui", "HienTrang", "LoDatSo", "DienTich", "SoLoDat", "TenDuong", "TenPhuongXa", "NoiDungDeNghi", "TenLoaiCongTrinh", "TenCapCongTrinh", "DonViThiCong" };

    public static void Map(Dictionary<string, Func<Ctx, object>> a)
    {
        a["ThongTinCongTrinh_Ins"] = c =>
        {
            var id = c.S.NextId("congTrinh", "CongTrinhID");
            var o = new JsonObject { ["CongTrinhID"] = id, ["socmnd"] = c.Fn("SoCMND") };
            foreach (var k in Chu) o[k] = c.Fn(k);
            foreach (var k in new[] { "DuongID", "PhuongXaID", "SoTan", "ThoiGianDuKien" }) o[k] = c.I(k);
            foreach (var k in new[] { "DienTichTang1", "TongDienTichSan", "ChieuCao" }) o[k] = c.Dbl(k);
            o.Set(("FileHTCT", J.Paths(c.F("FileHTCT"))), ("NgayGui", J.Iso(DateTime.Now)), ("IDTinhTrang", 1), ("isDelete", false));
            c.T("congTrinh").Add(o);
            QuaTrinh(c, id, 1, o.S("TenNguoiGui"), "Bộ phận tiếp nhận", "Người dân gửi đăng ký sửa chữa nhà ở qua ứng dụng.");
            var msg = $"Có đăng ký sửa chữa nhà ở mới của {o.S("TenNguoiGui")} (mã {id}).";
            return c.T("staff").Where(s => s.S("Area") == "DKSC").Select(s => new { congTrinhID = id, userName = s.S("UserName"), token = s.S("Token"), thongBao = msg });
        };

        a["UpdateThongTinCongTrinh"] = c =>
        {
            var o = Get(c, "ID");
            if (o == null || o.L("IDTinhTrang") != 1) return null;
            foreach (var k in new[] { "LoDatSo", "DienTich", "TenDuong", "TenPhuongXa" }) o[k] = c.Fn(k);
            o.Set(("DuongID", c.I("DuongID")), ("PhuongXaID", c.I("PhuongXaID")), ("FileHTCT", J.Paths(c.F("FileHTCT"))));
            QuaTrinh(c, o.L("CongTrinhID"), o.L("IDTinhTrang"), o.S("TenNguoiGui"), "Bộ phận tiếp nhận", "Người dân cập nhật thông tin đăng ký.");
            return new List<object>();
        };

        a["ThongTinCongTrinh_GetAllByImei"] = c =>
        {
            DateTime? tu = c.Day("TuNgay"), den = c.Day("DenNgay")?.AddDays(1);
            bool Eq(JsonObject o, string k) => c.I(k) is not long x || x == 0 || o.L(k) == x;
            var q = c.T("congTrinh").Where(o => !o.B("isDelete") && o.S("ImeiNguoiGui") == c.F("imei")
                    && o.L("IDTinhTrang") == c.I("TinhTrangID")
                    && Eq(o, "PhuongXaID") && Eq(o, "DuongID") && (tu == null || o.D("NgayGui") >= tu) && (den == null || o.D("NgayGui") < den)
                    && o.Has(c.F("Keyword"), "TenNguoiGui", "SdtNguoiGui", "LoDatSo", "SoLoDat", "TenDuong", "NoiDungDeNghi", "CongTrinhID"))
                .OrderByDescending(o => o.D("NgayGui"));
            return J.Page(q, c.F("PageNum"), c.F("PageSize")).Select(o => Out(c, o));
        };

        a["ThongTinCongTrinh_Delete"] = c =>
        {
            var o = Get(c, "CongTrinhID");
            if (o == null || o.L("IDTinhTrang") != 1) return 0;
            o["isDelete"] = true;
            return 1;
        };

        a["ThongTinCongTrinh_DetailByCongTrinhID"] = c => Get(c, "CongTrinhID") is { } o
            ? new { ChitietCongTrinh = Out(c, o), DanhSachQuaTrinh = c.T("quaTrinhDKSC").Where(q => q.L("ID") == o.L("CongTrinhID")).OrderBy(q => q.D("NgayChuyen")) }
            : null;
    }

    static JsonObject Get(Ctx c, string key) => c.T("congTrinh").FirstOrDefault(o => o.S("CongTrinhID") == c.F(key) && !o.B("isDelete"));
    static string Ten(Ctx c, long tt) => c.S.Find("tinhTrangDKSC", "ID", tt)?.S("Ten");

    static void QuaTrinh(Ctx c, long id, long tt, string tu, string den, string noiDung) => c.T("quaTrinhDKSC").Add(new JsonObject
    {
        ["QuaTrinhID"] = c.S.NextId("quaTrinhDKSC", "QuaTrinhID"), ["ID"] = id, ["TinhTrangID"] = tt, ["TenTinhTrang"] = Ten(c, tt), ["TenNguoiChuyen"] = tu,
        ["TenNguoiNhan"] = den, ["NgayChuyen"] = J.Iso(DateTime.Now), ["CreatedDate"] = J.Iso(DateTime.Now), ["XuLyCuoi"] = false, ["NoiDung"] = noiDung
    });

    static string Join(string sep, params string[] parts) => string.Join(sep, parts.Where(p => !string.IsNullOrWhiteSpace(p)));

    static JsonObject Out(Ctx c, JsonObject o)
    {
        DateTime hen = o.D("NgayHenXacMinh"), gio = o.D("GioHenXacMinh"), xm = o.D("NgayXacMinh");
        var viTri = Join(", ", o.S("LoDatSo") is { Length: > 0 } lo ? "Lô đất số " + lo : null, o.S("SoLoDat"), o.S("TenDuong"), o.S("TenPhuongXa"));
        return o.Copy().Set(("fileDinhKems", Files(o.S("FileHTCT"))), ("LstFileXacMinh", Files(o.S("FileXacMinh"))),
            ("TenTinhTrang", Ten(c, o.L("IDTinhTrang"))), ("Vitri", o.S("Vitri") ?? viTri), ("TTVitri", viTri),
            ("TTNguoiGui", Join(" - ", o.S("TenNguoiGui"), o.S("SdtNguoiGui"), o.S("DiaChiNguoiGui"))),
            ("TTNoidungHenXacMinh", hen == DateTime.MinValue ? null : Join(": ", $"Hẹn xác minh {(gio == DateTime.MinValue ? "" : J.Vn(gio, "HH:mm "))}ngày {J.Vn(hen, "dd/MM/yyyy")}", o.S("NoiDungHenXacMinh"))),
            ("TTNoidungXacMinh", xm == DateTime.MinValue ? null : Join(": ", $"Đã xác minh ngày {J.Vn(xm, "dd/MM/yyyy")}", o.S("NoiDungXacMinh"))));
    }

    static JsonArray Files(string s) => new(J.Split(s).Select((p, i) => (JsonNode)new JsonObject
    {
        ["ID"] = i, ["PicID"] = i, ["IMGShow"] = Path.GetFileName(p), ["UrlIMG"] = p, ["IsFile"] = !Regex.IsMatch(p, @"\.(png|jpe?g|gif|bmp|webp)$", RegexOptions.IgnoreCase)
    }).ToArray());
}
