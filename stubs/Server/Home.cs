// Part of the stand-in of the app's backend server: home modules, slides, OTP login, push tokens, catalogues, feedback, notifications, queue numbers.
// GetDMPhuong answers "", "0" and "785" with the wards of QuanMacDinh (the app's ConnectAPI.QuanID): the three violation-report (VPTT) view models send AppSettings.DonViID,
// which the app never sets (so "0"), and ConnectAPI.GetDM_Phuong sends "785" when it is given no district; "" is a bare GetDMPhuong/.
using System.Text.Json.Nodes;

namespace VelvoMex.Server;

static class Home
{
    public const string QuanMacDinh = "774";

    public static void Map(Dictionary<string, Func<Ctx, object>> a)
    {
        a["GetModule"] = c => c.T("modules");
        a["GetImageSlide"] = c => c.T("slides").Select(s => s.S("Path"));

        a["GuiMaXacThuc"] = c =>
        {
            var p = c.F("SoDT");
            if (p.Length < 8 || !p.All(char.IsDigit)) return false;
            var code = Random.Shared.Next(0, 1000000).ToString("D6");
            c.S.Otp[p] = (code, DateTime.Now.AddMinutes(5));
            Console.WriteLine($"[sms] {p}: {code}");
            return true;
        };
        a["CheckCodeByUser_Login"] = c =>
        {
            var p = c.F("SoDT");
            if (!c.S.Otp.TryGetValue(p, out var o) || o.Until < DateTime.Now || o.Code != c.F("Code")) return false;
            c.S.Otp.Remove(p);
            if (c.S.Find("users", "SoDT", p) is not { } u) c.T("users").Add(u = new JsonObject { ["SoDT"] = p });
            u["DangNhapLuc"] = J.Iso(DateTime.Now);
            return true;
        };
        a["insertToken_Imei"] = c =>
        {
            string imei = c.F("Imei"), token = c.F("Token");
            if (imei == "" || token == "") return 0;
            if (!c.T("tokens").Any(t => t.S("Imei") == imei && t.S("Token") == token))
                c.T("tokens").Add(new JsonObject { ["Imei"] = imei, ["Token"] = token, ["Ngay"] = J.Iso(DateTime.Now) });
            return 1;
        };

        a["GetDMQuan"] = c => c.T("districts");
        a["GetDMPhuong"] = c =>
        {
            var q = c.Arg is "" or "0" or "785" ? QuanMacDinh : c.Arg;
            return c.T("wards").Where(w => w.S("QuanID") == q).Select(w => new { PhuongID = w.L("PhuongID"), TenPhuong = w.S("TenPhuong"), QuanID = w.S("QuanID") });
        };
        a["GetDMDuong"] = c => c.T("streets").Where(s => s.S("PhuongID") == c.Arg).Select(s => new { DuongID = s.L("DuongID"), TenDuong = s.S("TenDuong"), PhuongID = s.L("PhuongID") });

        a["GopYIns"] = c =>
        {
            if (c.F("NoiDung") == "") return 0;
            var id = c.S.NextId("gopY", "ID");
            c.T("gopY").Add(new JsonObject { ["ID"] = id, ["ThongTinNguoiGui"] = c.F("ThongTinNguoiGui"), ["NoiDung"] = c.F("NoiDung"), ["NgayGui"] = J.Iso(DateTime.Now) });
            return id;
        };

        a["Notification_NoiDung_GetList"] = c => c.T("notices").OrderByDescending(n => n.D("DateCreate"));
        a["Notification_LoaiThongBao_GetList"] = c => c.T("notificationTypes");

        a["App_sp_HANGDOI"] = c => c.T("counters").Select(q => q.Copy().Set(("SoTT", SoHienTai(c, q).ToString())));
        a["LaySoThuTu"] = c =>
        {
            var q = c.S.Find("counters", "Idx", c.F("IDQuay"));
            var phone = c.F("SoDienThoai");
            if (q == null) return new { IsSuccess = false, ThongBao = "Quầy không tồn tại." };
            if (phone == "") return new { IsSuccess = false, ThongBao = "Vui lòng nhập số điện thoại." };
            if (q.L("TinhTrang") != 1) return new { IsSuccess = false, ThongBao = $"{q.S("Ten")} đang tạm ngưng nhận hồ sơ." };
            var today = HomNay(c, q).ToList();
            if (today.FirstOrDefault(t => t.S("SoDienThoai") == phone) is { } old)
                return new { IsSuccess = false, ThongBao = $"Số điện thoại {phone} đã lấy số {old.S("SoThuTu")} tại {q.S("Ten")} hôm nay." };
            long so = SoHienTai(c, q) + 1, id = c.S.NextId("tickets", "Id");
            var henLuc = DateTime.Now.AddMinutes((today.Count + 1) * Math.Max(1, q.L("PhutMoiLuot")));
            var t = new JsonObject
            {
                ["Id"] = id, ["IDQuay"] = q.L("Idx"), ["SoDienThoai"] = phone, ["TenQuay"] = q.S("Ten"), ["SoThuTu"] = so.ToString(),
                ["ThoiGianLaySo"] = J.Iso(DateTime.Now), ["LichHenDuKien"] = J.Vn(henLuc, "HH:mm dd/MM/yyyy"), ["UrlBarcode"] = $"/Barcode/{id}.png"
            };
            c.T("tickets").Add(t);
            c.S.Barcode(t);
            return new { IsSuccess = true, ThongBao = $"Lấy số thành công. Số thứ tự của bạn là {so} tại {q.S("Ten")}, dự kiến được phục vụ lúc {t.S("LichHenDuKien")}." };
        };
        a["LichSuButSos_BySoDienThoai"] = c => c.T("tickets").Where(t => t.S("SoDienThoai") == c.F("SoDienThoai")).OrderByDescending(t => t.D("ThoiGianLaySo"))
            .Select(t => new { Id = t.L("Id"), SoDienThoai = t.S("SoDienThoai"), TenQuay = t.S("TenQuay"), ThoiGianLaySo = t.S("ThoiGianLaySo"), SoThuTu = t.S("SoThuTu"), LichHenDuKien = t.S("LichHenDuKien"), UrlBarcode = t.S("UrlBarcode") });
    }

    static IEnumerable<JsonObject> HomNay(Ctx c, JsonObject q) => c.T("tickets").Where(t => t.S("IDQuay") == q.S("Idx") && t.D("ThoiGianLaySo").Date == DateTime.Today);
    static long SoHienTai(Ctx c, JsonObject q) => HomNay(c, q).Select(t => t.L("SoThuTu")).DefaultIfEmpty(q.L("BatDau")).Max();
}
