// Part of the stand-in of the app's backend server: online services (DVC), design/survey units (DVDV), procedures (TTHC), dossier lookups.
using System.Text.Json.Nodes;

namespace VelvoMex.Server;

static class DichVuCong
{
    public static void Map(Dictionary<string, Func<Ctx, object>> a)
    {
        // Procedures and forms
        a["ListLinhVuc_DVC"] = c => c.T("linhVuc").OrderBy(l => l.L("ThuTu")).Select(l => new { MaLinhVuc = l.S("MaLinhVuc"), TenLinhVuc = l.S("TenLinhVuc") });
        a["DM_LinhVuc_Lst"] = c => c.T("linhVuc").OrderBy(l => l.L("ThuTu")).Select(l => new { LinhVucID = l.L("LinhVucID"), MaLinhVuc = l.S("MaLinhVuc"), TenLinhVuc = l.S("TenLinhVuc") });
        a["ListThuTuc_DVC"] = c => ThuTuc(c).Where(t => t.S("MaLinhVuc") == c.Arg)
            .Select(t => new { MaLinhVuc = t.S("MaLinhVuc"), TenLinhVuc = t.S("TenLinhVuc"), MaThuTuc = t.S("MaThuTuc"), TenThuTuc = t.S("TenThuTuc"), ThuTu = t.L("ThuTu_ThuTuc"), LinkThuTuc = "~host/web/" + t.S("MaThuTuc") });
        a["App_DM_ThuTuc_LstDVC"] = c => ThuTuc(c).Where(t => t.B("NopTrucTuyen") && t.Has(c.F("KeySearch"), "TenThuTuc", "MaThuTuc", "TenLinhVuc"));
        a["DM_ThuTuc_LstByPhanLoai"] = c => ThuTuc(c).Where(t => t.S("PhanLoai") == c.F("PhanLoai") && t.Has(c.F("KeySearch"), "TenThuTuc", "MaThuTuc", "TenLinhVuc"));
        a["DM_ThuTuc_Detail"] = c => c.S.Find("thuTuc", "ThuTucID", c.Arg) is { } t
            ? new { ThuTucID = t.L("ThuTucID"), TenThuTuc = t.S("TenThuTuc"), MaThuTuc = t.S("MaThuTuc"), MoTa = t.S("MoTa"), Files = c.T("dmFile").Where(f => f.S("MaThuTuc") == t.S("MaThuTuc")) }
            : null;
        a["DVC_ThuTuc_GetLstFields"] = c => c.T("fields").Where(f => f.S("MaThuTuc") == c.Arg).OrderBy(f => f.L("SoThuTu"));
        a["DVC_File_LstByMaThuTuc"] = c => c.T("dmFile").Where(f => f.S("MaThuTuc") == c.Arg);

        // Dossiers
        a["DVC_DangKyHoSo_Ins"] = c =>
        {
            var tt = c.S.Find("thuTuc", "MaThuTuc", c.F("MaThuTuc"));
            if (tt == null || c.F("HoTen") == "") return null;
            long id = c.S.NextId("hoSo", "ID");
            var user = c.F("UserName");
            var dv = c.S.Find("donViTK", "DonViThietKeID", c.I("DonViDoVeID"));
            var lk = dv == null ? null : c.T("chuDauTuDVTK").LastOrDefault(l => l.S("ChuDauTu") == user && l.L("DonViThietKeID") == dv.L("DonViThietKeID"));
            var files = new JsonArray(Arr(c.F("Files")).Select(f => (JsonNode)new JsonObject
            {
                ["FileID"] = f.L("FileID"), ["TenFile"] = f.S("FileName") ?? c.T("dmFile").FirstOrDefault(d => d.L("FileID") == f.L("FileID"))?.S("TenFile"), ["URLFile"] = J.Paths(f.S("URLFile"))
            }).ToArray());
            var fields = new JsonArray(Arr(c.F("Fields")).Select(f => (JsonNode)new JsonObject
            {
                ["FieldID"] = f.L("FieldID"), ["MaField"] = f.S("MaField"), ["FieldName"] = f.S("FieldName"), ["GiaTri"] = f.S("GiaTri"),
                ["Type"] = c.S.Find("fields", "FieldID", f.L("FieldID"))?.S("Type") ?? "Text"
            }).ToArray());
            var o = new JsonObject
            {
                ["ID"] = id, ["HoSoID"] = $"DVC-{DateTime.Now:yyMMdd}-{id:D4}", ["UserName"] = user, ["HoTen"] = c.F("HoTen"), ["socmnd"] = c.Fn("SoCMND"), ["SoDT"] = c.Fn("SoDT"),
                ["DiaChi"] = c.Fn("DiaChi"), ["MaLinhVuc"] = tt.S("MaLinhVuc"), ["TenLinhVuc"] = c.Fn("TenLinhVuc") ?? tt.S("TenLinhVuc"), ["MaThuTuc"] = tt.S("MaThuTuc"),
                ["TenThuTuc"] = tt.S("TenThuTuc"), ["TinhTrangID"] = 1, ["TenTinhTrang"] = "Mới tiếp nhận", ["NgayTao"] = J.Iso(DateTime.Now),
                ["DonViThietKeID"] = dv?.L("DonViThietKeID"), ["TenDonViThietKe"] = dv?.S("TenDonViThietKe"), ["ChuDauTu"] = dv == null ? null : user,
                ["TenChuDat"] = lk?.S("TenChuDat"), ["DiaChiChuDat"] = lk?.S("DiaChiChuDat"), ["NgayDangKyDV"] = lk?.S("CreateDate"), ["Files"] = files, ["Fields"] = fields
            };
            c.T("hoSo").Add(o);
            var r = o.Copy();
            r.Remove("Files"); r.Remove("Fields");
            r["Detail"] = dv == null ? null : new JsonObject
            {
                ["HoSoID"] = o.S("HoSoID"), ["ChuDauTu"] = user, ["DonViThietKeID"] = dv.L("DonViThietKeID"), ["TenDonViThietKe"] = dv.S("TenDonViThietKe"),
                ["TenChuDat"] = o.S("TenChuDat") ?? o.S("HoTen"), ["DiaChiChuDat"] = o.S("DiaChiChuDat") ?? o.S("DiaChi"), ["NgayDangKyDV"] = o.S("NgayDangKyDV")
            };
            r["Tokens"] = new JsonArray((dv != null ? TokensDV(c, dv) : c.S.StaffTokens("DVC")).Select(t => (JsonNode)t).ToArray());
            return r;
        };
        a["DVC_DangKyHoSo_ListByUser"] = c => J.Page(c.T("hoSo").Where(h => h.S("UserName") == c.F("UserName") && (c.F("MaLinhVuc") == "" || h.S("MaLinhVuc") == c.F("MaLinhVuc"))
                && h.Has(c.F("KeySearch"), "HoSoID", "TenThuTuc", "HoTen", "TenChuDat")).OrderByDescending(h => h.D("NgayTao")), c.F("PageIndex"), c.F("PageSize"))
            .Select(h =>
            {
                var r = h.Copy();
                r.Remove("Files"); r.Remove("Fields");
                return r.Set(("IsDanhGia", h.L("DonViThietKeID") > 0 && !c.T("danhGiaDVTK").Any(d => d.S("HoSoID") == h.S("HoSoID")) ? 1 : 0));
            });
        a["DVC_HoSoDaNop_Detail"] = c =>
        {
            if (c.S.Find("hoSo", "HoSoID", c.F("HoSoID"))?.Copy() is not { } h) return null;
            // A district/ward/street value (a list) is answered as text "street, ward, district".
            foreach (var f in (h["Fields"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                if (f.S("Type") == "Combobox" && f.S("GiaTri") is { } g && g.StartsWith("[")) f.Set(("Type", f.S("MaField")), ("GiaTri", string.Join(", ", Arr(g).Select(v => v.S("Value")).Reverse())));
            return h;
        };
        a["DVC_DanhGiaDonViTK_ByChuDauTu"] = c =>
        {
            if (c.S.Find("donViTK", "DonViThietKeID", c.F("DonViThietKeID")) is not { } dv) return false;
            if (c.F("HoSoID") != "" && c.T("danhGiaDVTK").Any(d => d.S("HoSoID") == c.F("HoSoID"))) return false;
            c.T("danhGiaDVTK").Add(new JsonObject { ["DonViThietKeID"] = dv.L("DonViThietKeID"), ["UserName"] = c.F("UserName"), ["HoSoID"] = c.F("HoSoID"), ["DanhGia"] = c.Bo("DanhGia"), ["Ngay"] = J.Iso(DateTime.Now) });
            return true;
        };

        // Design / survey units and investors
        a["User_NguoiDan_CheckDonViDoVe_ByUserName"] = c => c.T("donViTK").FirstOrDefault(d => c.Arg != "" && (d.S("UserName") == c.Arg || d.S("SoDT") == c.Arg))?.L("DonViThietKeID");
        a["DVC_DieuKhoanDangKy_DVDV"] = c => c.Arg.Equals("true", StringComparison.OrdinalIgnoreCase)
            ? "Tài khoản của bạn đã đăng ký đơn vị đo vẽ."
            : c.S.Find("dieuKhoan", "Ma", "DVDV")?.S("NoiDung");
        a["DVC_DonViThietKe_Ins"] = c =>
        {
            var phone = c.Fn("UserName") ?? c.F("SoDT");
            if (phone == "" || c.F("TenDonVi") == "") return new { ThongBao = "Vui lòng nhập tên đơn vị và số điện thoại.", ThongBaoSuccess = (string)null, Tokens = new List<string>() };
            if (c.T("donViTK").Any(d => d.S("UserName") == phone || d.S("SoDT") == phone))
                return new { ThongBao = $"Số điện thoại {phone} đã đăng ký đơn vị đo vẽ.", ThongBaoSuccess = (string)null, Tokens = new List<string>() };
            if (c.Fn("SoCN_DKKD") is { } cn && c.T("donViTK").Any(d => d.S("SoCN_DKKD") == cn))
                return new { ThongBao = $"Số giấy chứng nhận ĐKKD {cn} đã được đăng ký.", ThongBaoSuccess = (string)null, Tokens = new List<string>() };
            c.T("donViTK").Add(new JsonObject
            {
                ["DonViThietKeID"] = c.S.NextId("donViTK", "DonViThietKeID"), ["TenDonViThietKe"] = c.F("TenDonVi"), ["UserName"] = phone, ["SoDT"] = c.Fn("SoDT") ?? phone,
                ["Email"] = c.Fn("Email"), ["SoNha"] = c.Fn("SoNha"), ["DuongID"] = c.I("DuongID"), ["TenDuong"] = c.Fn("TenDuong"), ["PhuongID"] = c.I("PhuongID"),
                ["TenPhuong"] = c.Fn("TenPhuong"), ["DiaChi"] = DiaChi(c), ["SoCN_DKKD"] = c.Fn("SoCN_DKKD"), ["File_DKKD"] = J.Paths(c.F("File_DKKD")),
                ["File_NLuc"] = J.Paths(c.F("File_NLuc")), ["NgayDangKy"] = J.Iso(DateTime.Now)
            });
            return new { ThongBao = (string)null, ThongBaoSuccess = $"Đăng ký đơn vị đo vẽ \"{c.F("TenDonVi")}\" thành công.", Tokens = c.S.StaffTokens("DVC") };
        };
        a["DVC_DKThietKeBanVe"] = c =>
        {
            if (c.S.Find("donViTK", "DonViThietKeID", c.F("DonViThietKeID")) is not { } dv || c.F("ChuDauTu") == "") return null;
            var l = c.T("chuDauTuDVTK").FirstOrDefault(x => x.S("ChuDauTu") == c.F("ChuDauTu") && x.L("DonViThietKeID") == dv.L("DonViThietKeID"));
            if (l == null)
            {
                c.T("chuDauTuDVTK").Add(l = new JsonObject
                {
                    ["ChuDauTu_DVTKID"] = c.S.NextId("chuDauTuDVTK", "ChuDauTu_DVTKID"), ["DonViThietKeID"] = dv.L("DonViThietKeID"), ["ChuDauTu"] = c.F("ChuDauTu"),
                    ["TenChuDat"] = c.Fn("TenChuHo"), ["SoDT"] = c.Fn("SoDT"), ["SoTo"] = c.Fn("SoTo"), ["SoThua"] = c.Fn("SoThua"), ["SoNha"] = c.Fn("SoNha"),
                    ["DuongID"] = c.I("DuongID"), ["TenDuong"] = c.Fn("TenDuong"), ["PhuongID"] = c.I("PhuongID"), ["TenPhuong"] = c.Fn("TenPhuong"), ["DiaChiChuDat"] = DiaChi(c),
                    ["FileGCNDat"] = J.Paths(c.F("FileGCNDat")), ["MaLinhVuc"] = c.Fn("MaLinhVuc"), ["TenLinhVuc"] = c.Fn("TenLinhVuc"), ["MaThuTuc"] = c.Fn("MaThuTuc"),
                    ["TenThuTuc"] = c.Fn("TenThuTuc"), ["CreateDate"] = J.Iso(DateTime.Now), ["IsXacNhanTuVan"] = false
                });
            }
            return new
            {
                Tokens = TokensDV(c, dv), TenChuDat = l.S("TenChuDat"), DiaChiChuDat = l.S("DiaChiChuDat"), SoDT = l.S("SoDT"), SoTo = l.S("SoTo"), SoThua = l.S("SoThua"),
                TenDonViThietKe = dv.S("TenDonViThietKe"), NgayTao = l.S("CreateDate")
            };
        };
        a["DVC_DonViDoVe_LstChuaChon_ByChuDauTu"] = c => J.Page(c.T("donViTK").Where(d => d.Has(c.F("KeySearch"), "TenDonViThietKe", "DiaChi", "SoDT")), c.F("PageIndex"), c.F("PageSize"))
            .Select(d =>
            {
                var dg = c.T("danhGiaDVTK").Where(x => x.L("DonViThietKeID") == d.L("DonViThietKeID")).ToList();
                return new
                {
                    DonViThietKeID = d.L("DonViThietKeID"), TenDonViThietKe = d.S("TenDonViThietKe"), DiaChi = d.S("DiaChi"), SoDT = d.S("SoDT"), Email = d.S("Email"),
                    IsDangKy = c.T("chuDauTuDVTK").Any(l => l.S("ChuDauTu") == c.F("ChuDauTu") && l.L("DonViThietKeID") == d.L("DonViThietKeID")) ? 1 : 0,
                    SoLanDat = dg.Count(x => x.B("DanhGia")), TongSoLan = dg.Count == 0 ? (int?)null : dg.Count
                };
            });
        a["DVC_ChuDauTu_DVTK_DaChon"] = c => Links(c, l => l.S("ChuDauTu") == c.F("UserName"));
        a["DVC_ChuDauTu_DVTK_DaChon_DaTuVan"] = c => Links(c, l => c.S.Find("donViTK", "DonViThietKeID", l.L("DonViThietKeID")) is { } d && c.F("UserName") != "" && (d.S("UserName") == c.F("UserName") || d.S("SoDT") == c.F("UserName")));
        a["DVC_GetToken_DonViThietKe"] = c => c.S.Find("donViTK", "DonViThietKeID", c.Arg) is { } d ? TokensDV(c, d) : null;
        a["DVC_ChuDauTu_DVTK_DeleteDonVi_ByChuDauTu"] = c =>
        {
            var d = c.S.Find("donViTK", "DonViThietKeID", c.F("DonViThietKeID"));
            if (d == null || c.T("chuDauTuDVTK").RemoveAll(l => l.S("ChuDauTu") == c.F("ChuDauTu") && l.L("DonViThietKeID") == d.L("DonViThietKeID")) == 0) return null;
            return TokensDV(c, d);
        };
        a["DVC_ChuDauTu_DVTK_XacNhanTuVan"] = c =>
        {
            if (c.S.Find("chuDauTuDVTK", "ChuDauTu_DVTKID", c.Arg) is not { } l || l.B("IsXacNhanTuVan")) return null;
            l["IsXacNhanTuVan"] = true;
            return c.S.TokensOf(l.S("ChuDauTu"));
        };
    }

    static IEnumerable<JsonObject> ThuTuc(Ctx c) => c.T("thuTuc").Select(t => t.Copy().Set(("TenLinhVuc", c.S.Find("linhVuc", "MaLinhVuc", t.S("MaLinhVuc"))?.S("TenLinhVuc")),
            ("LinhVucID", c.S.Find("linhVuc", "MaLinhVuc", t.S("MaLinhVuc"))?.L("LinhVucID"))))
        .OrderBy(t => t.L("ThuTu_LinhVuc")).ThenBy(t => t.L("ThuTu_ThuTuc"));

    static List<string> TokensDV(Ctx c, JsonObject d) => c.S.TokensOf(d.S("SoDT")).Union(c.S.TokensOf(d.S("UserName"))).ToList();
    static string DiaChi(Ctx c) => string.Join(", ", new[] { $"{c.F("SoNha")} {c.F("TenDuong")}".Trim(), c.F("TenPhuong") }.Where(s => s != ""));

    static IEnumerable<JsonObject> Arr(string json)
    {
        try { return (JsonNode.Parse(json) as JsonArray)?.OfType<JsonObject>().ToList() ?? new(); }
        catch (Exception) { return new List<JsonObject>(); }
    }

    static object Links(Ctx c, Func<JsonObject, bool> who) => J.Page(c.T("chuDauTuDVTK").Where(who).Select(l =>
        {
            var d = c.S.Find("donViTK", "DonViThietKeID", l.L("DonViThietKeID"));
            return l.Copy().Set(("TenDonViThietKe", d?.S("TenDonViThietKe")), ("SoDTDonVi", d?.S("SoDT")), ("Email", d?.S("Email")), ("DiaChi", d?.S("DiaChi")));
        }).Where(l => l.Has(c.F("KeySearch"), "TenDonViThietKe", "TenChuDat", "ChuDauTu", "SoDT", "DiaChiChuDat", "TenThuTuc"))
        .OrderByDescending(l => l.D("CreateDate")), c.F("PageIndex"), c.F("PageSize"));

    // Dossier lookups: the city portal (searchrecord) and the unit's one-stop service (get_tracuu_hoso).
    static JsonObject HoSo(Ctx c, string so)
    {
        if (so == "") return null;
        if (c.T("hoSoTraCuu").FirstOrDefault(h => string.Equals(h.S("SoBienNhan"), so, StringComparison.OrdinalIgnoreCase)) is { } t) return t;
        if (c.T("hoSo").FirstOrDefault(h => string.Equals(h.S("HoSoID"), so, StringComparison.OrdinalIgnoreCase)) is not { } d) return null;
        var ngay = d.D("NgayTao");
        return new JsonObject
        {
            ["SoBienNhan"] = d.S("HoSoID"), ["TenNguoiGui"] = d.S("HoTen"), ["TenThuTuc"] = d.S("TenThuTuc"), ["TenLinhVuc"] = d.S("TenLinhVuc"), ["DiaChi"] = d.S("DiaChi"),
            ["TrangThai"] = "CREATED", ["TenTrangThai"] = d.S("TenTinhTrang"), ["NgayNhan"] = J.Iso(ngay), ["NgayHenTra"] = J.Iso(ngay.AddDays(10)),
            ["QuaTrinh"] = new JsonArray(new JsonObject { ["TenBuoc"] = "Tiếp nhận hồ sơ trực tuyến", ["PhongBan"] = "Bộ phận một cửa", ["NguoiXuLy"] = "Hệ thống", ["Ngay"] = J.Iso(ngay) })
        };
    }

    static IEnumerable<JsonObject> Buoc(JsonObject h) => (h["QuaTrinh"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>();

    public static object SearchRecord(Ctx c) => HoSo(c, c.F("recordNo")) is not { } h ? null : new
    {
        recordNo = h.S("SoBienNhan"), orgCode = c.Arg, orgName = "UBND quận (máy chủ thử)", industry = h.S("TenLinhVuc"), procedure = h.S("TenThuTuc"), status = h.S("TrangThai"),
        fullname = h.S("TenNguoiGui"), received = J.Epoch(h.D("NgayNhan")), appointment = J.Epoch(h.D("NgayHenTra")), address = h.S("DiaChi"),
        history = Buoc(h).Select(b => new { department = b.S("PhongBan"), senderName = b.S("NguoiXuLy"), brief = b.S("TenBuoc"), status = h.S("TrangThai"), startTime = J.Epoch(b.D("Ngay")) })
    };

    public static object TraCuuDonVi(Ctx c) => HoSo(c, c.F("soBienNhan")) is not { } h ? null : new
    {
        hoSoMotCuaId = h.S("SoBienNhan"), soBienNhan = h.S("SoBienNhan"), tenNguoiGui = h.S("TenNguoiGui"), tenLinhVuc = h.S("TenLinhVuc"), tenLoaiHoSo = h.S("TenThuTuc"),
        diaChi = h.S("DiaChi"), ngayNhan = J.Vn(h.D("NgayNhan")), ngayHenTra = J.Vn(h.D("NgayHenTra")), tinhTrang = h.S("TenTrangThai"),
        danhSachQuaTrinh = Buoc(h).Select(b => new { tenBuoc = b.S("TenBuoc"), tenBuocHienThi = b.S("TenBuoc"), nguoiXuLy = b.S("NguoiXuLy"), ngayNhanXuLy = J.Vn(b.D("Ngay")), ngayXuLy = J.Vn(b.D("Ngay"), "dd/MM/yyyy") })
    };
}
