/*
 * Drives the online dossier work reached through the "Nộp hồ sơ" tile: filling a procedure step by
 * step with fields and photos, hiring a unit when there is no drawing, ward lists per district,
 * consultancy requests, the submitted list, rating a unit and the checks on missing or bad input.
 * Helpers find targets on the phone by text or by order and keep Screen current. Dossier and
 * Request write rows straight into the server's store under this test's phone, so the lists show
 * them without going through the form. Results are checked on the screen, in toasts, in the
 * store's tables, in the pushes the server recorded and in the uploaded files.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Handset;
using VelvoMex.Server;
using Xunit;

namespace VelvoMex.Tests
{
    public class OnlineDossierTests : AppTest
    {
        /// <summary>
        /// A new "09" plus eight-digit phone per test; it is both the login and the owner of every
        /// row the helpers seed.
        /// </summary>
        readonly string phone = "09" + new Random().Next(10000000, 99999999);

        string Type(string what, string value) => Screen = Phone.Type(what, value);
        /// <summary>
        /// Targets are numbered from 1, so the index of the k-th (0-based) match gets 1 added; e.g.
        /// matches at indexes 3 and 8 give Nth(text, 1) = 9. ElementAt throws when there are fewer
        /// than k+1 matches.
        /// </summary>
        static int Nth(string text, int k) => Phone.Screen.Targets.Select((t, i) => (t, i)).Where(p => p.t.Text?.Contains(text) == true).ElementAt(k).i + 1;
        // A camera photo for the k-th document slot (its button shows the attach glyph).
        void Attach(int k) { Phone.Do("photo " + Photo); Phone.Tap(Nth("\uE226", k)); Tap("Chụp hình"); }
        // The innermost thing showing the text (a list row shows its children's texts too).
        void TapLast(string text) => Screen = Phone.Tap(Phone.Screen.Targets.FindLastIndex(t => t.Text?.Contains(text) == true) + 1);
        // The toast shown while tapping the text.
        string Toast(string text) => Regex.Match(Printed(() => Tap(text)), @"\[toast\] (.+)").Groups[1].Value.Trim();

        /// <summary>
        /// Screen stays on the tabs shown after login.
        /// </summary>
        void OpenTabs() => Screen = LogIn(phone, "Nộp hồ sơ");

        // From a procedure's introduction: the applicant (name, ID number), then its own fields.
        void ToFields(bool named = false)
        {
            // First "(Tiếp tục)" leaves the introduction for the applicant's page; named is true
            // when the name came in already filled, as when filing from a request.
            Tap("(Tiếp tục)");
            if (!named) Type("Nhập họ tên", "Lê Thị Hoa");
            Type("Nhập số chứng minh", "079123456789");
            // Second "(Tiếp tục)" opens the procedure's own fields.
            Tap("(Tiếp tục)");
        }

        /// <summary>
        /// Each pair is a field's hint and the value typed into it, in this order.
        /// </summary>
        static readonly (string, string)[] XD = { ("Chọn phường", "Phường 1"), ("Chọn đường", "Nguyễn Trãi"), ("Nhập số tờ", "5"), ("Nhập số thửa", "35") };
        static readonly (string, string)[] HT = { ("Nhập họ tên trẻ", "Lê Minh An"), ("Nhập số điện thoại của mẹ", "0912345678"), ("Chọn quận nơi sinh", "Quận Mẫu"), ("Nhập thư điện tử", "me@example.com") };

        void Fill((string, string)[] fields, string skip = null, string value = null)
        {
            // Without skip every field gets its value; with skip and no value that field is left
            // empty; with skip and a value it gets that value instead, e.g. Fill(XD, "Nhập số tờ",
            // "5a") types "5a" where "5" would go.
            foreach (var (f, v) in fields) if (f != skip || value != null) Type(f, f == skip ? value : v);
            // Continues to the attachments page.
            Tap("(Tiếp tục)");
        }

        JsonObject Dossier(string thuTuc, long? unit = null, JsonArray fields = null, JsonArray files = null)
        {
            // The id is "T-" plus 8 hex characters, and the field code is the first two letters of
            // the procedure, e.g. "XD-01" gives "XD"; the procedure's name is read from the
            // store's thuTuc table.
            var h = new JsonObject { ["Fields"] = fields, ["Files"] = files, ["HoSoID"] = "T-" + Guid.NewGuid().ToString("N")[..8], ["UserName"] = phone, ["HoTen"] = "Lê Thị Hoa", ["MaLinhVuc"] = thuTuc[..2], ["MaThuTuc"] = thuTuc,
                ["TenThuTuc"] = Store.Find("thuTuc", "MaThuTuc", thuTuc).S("TenThuTuc"), ["TenTinhTrang"] = "Mới tiếp nhận", ["NgayTao"] = J.Iso(DateTime.Now), ["DonViThietKeID"] = unit, ["ChuDauTu"] = phone };
            Store.T("hoSo").Add(h);
            return h;
        }

        [Fact]
        public void ADossierIsFilledStepByStepAndTheServerStoresItsFieldsAndFiles()
        {
            OpenTabs();
            // TapLast picks the procedure row itself rather than a list that also shows its text.
            TapLast("Cấp giấy phép sửa chữa");
            Tap("Thành phần hồ sơ");
            Assert.Contains("Giấy chứng nhận quyền sử dụng đất", Screen);
            // "Thành phần hồ sơ" lists the documents needed; Back returns to the introduction.
            Screen = Phone.Back();
            ToFields();
            Fill(XD);
            Attach(0);
            Attach(1);
            Tap("Gửi hồ sơ");
            Assert.Contains("Đăng ký thành công", Screen);
            Assert.Contains("Ông/Bà: Lê Thị Hoa", Screen);
            var h = Store.T("hoSo").Single(x => x.S("UserName") == phone);
            Assert.Contains("Số hồ sơ: " + h.S("HoSoID"), Screen);
            // The ID number typed on the applicant's page is stored as socmnd.
            Assert.Equal(("XD-01", "079123456789"), (h.S("MaThuTuc"), h.S("socmnd")));
            // Fields are keyed by their codes: ST holds the sheet, STH the plot and PhuongDuong
            // the chosen street and ward.
            var f = h["Fields"].AsArray().OfType<JsonObject>().ToDictionary(x => x.S("MaField"), x => x.S("GiaTri"));
            Assert.Equal(("5", "35"), (f["ST"], f["STH"]));
            Assert.Contains("Nguyễn Trãi", f["PhuongDuong"]);
            // Each stored URLFile ends in '☺', which is trimmed before the path is resolved under
            // the store's WebSite folder.
            Assert.All(h["Files"].AsArray().OfType<JsonObject>(), x => Assert.True(File.Exists(Store.Full("WebSite" + x.S("URLFile").TrimEnd('☺')))));
            // One file for each Attach call.
            Assert.Equal(2, h["Files"].AsArray().Count);
            Tap("Trở về");
            Assert.Contains("Chọn thủ tục, hồ sơ cần thực hiện", Screen);
        }

        [Fact]
        public void WithoutADrawingTheOwnerHiresAUnitThatGetsAPush()
        {
            OpenTabs();
            TapLast("Cấp giấy phép sửa chữa");
            // With no drawing the app lists units to hire instead of going on with the dossier.
            Tap("Chưa có bản vẽ");
            Assert.Contains("Minh Phát", Screen);
            Tap("Sao Việt");
            foreach (var (f, v) in new[] { ("Nhập chủ sử dụng đất", "Lê Thị Hoa"), ("Nhập tờ bản đồ", "7"), ("Nhập thửa đất", "42"), ("Nhập số nhà", "15"), ("Chọn phường", "Phường 2"), ("Chọn đường", "Lê Hồng Phong"), ("Nhập số điện thoại", phone) })
                Type(f, v);
            Attach(0);
            Tap("Gửi thông tin");
            Assert.Contains("Địa chỉ: 15 Lê Hồng Phong, Phường 2", Screen);
            Assert.Contains("Văn phòng Kiến trúc Sao Việt", Screen);
            var l = Store.T("chuDauTuDVTK").Single(x => x.S("ChuDauTu") == phone);
            // The chosen unit is stored as id 2, and the sheet and plot are those typed.
            Assert.Equal((2L, "7", "42"), (l.L("DonViThietKeID"), l.S("SoTo"), l.S("SoThua")));
            Assert.True(File.Exists(Store.Full("WebSite" + l.S("FileGCNDat").TrimEnd('☺'))));
            // The server recorded a push to the chosen unit's token with key DKBV.
            Assert.Contains(Store.T("fcm"), m => m["Message"].ToJsonString().Contains("fcm-unit-saoviet") && m["Message"]["data"]["key"].ToString() == "DKBV");
            Tap("Trở về");
            Assert.Contains("Chọn thủ tục, hồ sơ cần thực hiện", Screen);
        }

        [Fact]
        public void TheWardsOfferedAreThoseOfTheDistrictChosen()
        {
            OpenTabs();
            TapLast("Đăng ký đo vẽ hiện trạng nhà");
            ToFields();
            Type("Chọn quận", "Quận Lân Cận");
            // After a district is chosen the ward picker lists only that district's wards, here
            // one.
            Assert.Equal("  1. Phường An Lạc", Phone.Do("list " + Phone.Find("Chọn phường")));
        }

        /// <summary>
        /// Seeds a consultancy request from this phone to unit 1, sheet 8; the plot and address
        /// vary so two requests can be told apart.
        /// </summary>
        void Request(string soThua = "81", string diaChi = "9 Nguyễn Trãi, Phường 1") => Store.T("chuDauTuDVTK").Add(new JsonObject { ["ChuDauTu_DVTKID"] = Store.NextId("chuDauTuDVTK", "ChuDauTu_DVTKID"), ["DonViThietKeID"] = 1, ["ChuDauTu"] = phone,
            ["TenChuDat"] = "Lê Thị Hoa", ["SoDT"] = phone, ["SoTo"] = "8", ["SoThua"] = soThua, ["DiaChiChuDat"] = diaChi, ["MaLinhVuc"] = "XD", ["TenLinhVuc"] = "Xây dựng",
            ["MaThuTuc"] = "XD-01", ["TenThuTuc"] = "Cấp giấy phép sửa chữa nhà ở riêng lẻ", ["CreateDate"] = J.Iso(DateTime.Now) });
        /// <summary>
        /// Matches a recorded push by token, data key and a text anywhere in the message.
        /// </summary>
        static bool Pushed(JsonObject m, string token, string key, string text) =>
            m["Message"]["registration_ids"].AsArray().Any(t => t.ToString() == token) && m["Message"]["data"]["key"]?.ToString() == key && m["Message"].ToJsonString(J.Opts).Contains(text);

        [Fact]
        public void AConsultancyRequestIsFoundRemindedThenCancelled()
        {
            // Two requests differ in plot and address, so a search by street should keep only one.
            Request();
            Request("82", "4 Lê Lợi, Phường 2");
            OpenTabs();
            Tap("Hồ sơ cần tư vấn");
            Assert.Contains("Số tờ: 8 - Số thửa: 82", Screen);
            Phone.Type("Nhập đơn vị hoặc địa chỉ", "Nguyễn Trãi");
            Tap("search");
            Assert.Contains("Số tờ: 8 - Số thửa: 81", Screen);
            Assert.DoesNotContain("Số thửa: 82", Screen);
            // A reminder pushes to unit 1's token with key NNDV and the request's address.
            TapLast("(Nhắc nhở)");
            Tap("Đồng ý");
            Assert.Contains("Nhắc nhở thành công", Screen);
            Assert.Contains(Store.T("fcm"), m => Pushed(m, "fcm-unit-minhphat", "NNDV", "9 Nguyễn Trãi"));
            Tap("Tắt");
            // Cancelling deletes the stored request, and the list no longer shows it.
            TapLast("(Hủy đăng ký)");
            Tap("Đồng ý");
            Assert.Contains("Hủy đăng ký thành công", Screen);
            Assert.DoesNotContain(Store.T("chuDauTuDVTK"), l => l.S("ChuDauTu") == phone);
            Tap("Tắt");
            Assert.DoesNotContain("Số thửa: 81", Screen);
        }

        [Fact]
        public void ADrawnRequestIsFiledWithItsUnitWhichIsThenRated()
        {
            Request();
            OpenTabs();
            Tap("Hồ sơ cần tư vấn");
            TapLast("(Nộp hồ sơ)");
            // The request carries the owner's name, so the applicant page is filled without
            // retyping it.
            ToFields(named: true);
            Fill(XD);
            Attach(0);
            Attach(1);
            Tap("Gửi hồ sơ");
            Tap("Đánh giá đơn vị");
            Assert.Contains("Công ty TNHH Đo vẽ Minh Phát", Screen);
            // The first target whose text contains "()" is the choice given to the unit.
            Phone.Tap(Nth("()", 0));
            Tap("(Đánh giá đơn vị)");
            Assert.Contains("Bạn đã đánh giá thành công", Screen);
            Tap("Đóng");
            Assert.Contains("*Hồ sơ cần tư vấn", Screen);
            var h = Store.T("hoSo").Single(x => x.S("UserName") == phone);
            // The dossier filed from a request keeps that request's unit.
            Assert.Equal(1, h.L("DonViThietKeID"));
            Assert.True(Store.T("danhGiaDVTK").Single(d => d.S("HoSoID") == h.S("HoSoID")).B("DanhGia"));
            Tap("Hồ sơ đã nộp");
            Assert.Contains("Cấp giấy phép sửa chữa", Screen);
            // A dossier whose unit is rated no longer offers "(Đánh giá)".
            Assert.DoesNotContain("(Đánh giá)", Screen);
        }

        [Fact]
        public void ASubmittedDossierOpensWithItsFieldsAndFilesAndGoesBackToTheList()
        {
            // A combobox value is stored as a JSON array of key, id and value; the screen joins
            // the values street first, giving "Nguyễn Trãi, Phường 1".
            var ward = "[{\"Key\":\"Phuong\",\"ID\":\"101\",\"Value\":\"Phường 1\"},{\"Key\":\"Duong\",\"ID\":\"1001\",\"Value\":\"Nguyễn Trãi\"}]";
            Dossier("XD-01", null, new JsonArray(new JsonObject { ["FieldName"] = "Số tờ", ["GiaTri"] = "5", ["Type"] = "Numeric" }, new JsonObject { ["FieldName"] = "Phường / Đường", ["GiaTri"] = ward, ["Type"] = "Combobox" }),
                new JsonArray(new JsonObject { ["TenFile"] = "Đơn đề nghị", ["URLFile"] = "/Upload/DKSC/seed1.png☺" }));
            OpenTabs();
            Tap("Hồ sơ đã nộp");
            TapLast("(Chi tiết)");
            Assert.Contains("Số tờ: 5", Screen);
            Assert.Contains("Phường / Đường: Nguyễn Trãi, Phường 1", Screen);
            // "(Mở)" opens the attached file, shown by its name.
            Tap("(Mở)");
            Assert.Contains("seed1.png", Screen);
            Screen = Phone.Back();
            Assert.Contains("Đơn đề nghị", Screen);
            Screen = Phone.Back();
            Assert.Contains("*Hồ sơ đã nộp", Screen);
        }

        [Fact]
        public void TheSubmittedListFiltersByFieldAndKeyword()
        {
            Dossier("XD-01");
            Dossier("HT-01");
            OpenTabs();
            Tap("Hồ sơ đã nộp");
            Assert.Contains("Đăng ký khai sinh", Screen);
            Assert.Contains("Cấp giấy phép sửa chữa", Screen);
            // Choosing a field keeps only its dossiers; the keyword search then narrows within
            // them.
            Tap("Chọn lĩnh vực");
            Tap("Hộ tịch");
            Assert.Contains("Đăng ký khai sinh", Screen);
            Assert.DoesNotContain("Cấp giấy phép sửa chữa", Screen);
            Type("Nhập họ tên hoặc tên thủ tục", "sửa chữa");
            Tap("search_gray");
            Assert.DoesNotContain("Đăng ký khai sinh", Screen);
            Tap("close");
            Tap("search_gray");
            Assert.Contains("Cấp giấy phép sửa chữa", Screen);
            Assert.DoesNotContain("Đăng ký khai sinh", Screen);
        }

        [Fact]
        public void AUnitIsRatedOnlyOncePerDossier()
        {
            // Seeded with unit 2 so the dossier offers a rating.
            var h = Dossier("XD-01", 2);
            OpenTabs();
            Tap("Hồ sơ đã nộp");
            TapLast("(Đánh giá)");
            Phone.Tap(Nth("()", 1));
            // Meanwhile rated from the dossier's confirmation page.
            Store.T("danhGiaDVTK").Add(new JsonObject { ["DonViThietKeID"] = 2, ["UserName"] = phone, ["HoSoID"] = h.S("HoSoID"), ["DanhGia"] = true });
            // The rating stored meanwhile makes the server refuse this one, so only one row stays
            // for the dossier.
            Tap("(Đánh giá đơn vị)");
            Assert.Contains("Gửi không thành công", Screen);
            Assert.Single(Store.T("danhGiaDVTK"), d => d.S("HoSoID") == h.S("HoSoID"));
            Tap("Tắt");
            Tap("(Trở về)");
            Assert.Contains("Cấp giấy phép sửa chữa", Screen);
            // Back in the list, the rated dossier has no rating button.
            Assert.DoesNotContain("(Đánh giá)", Screen);
        }

        [Fact]
        public void AMissingRequiredFieldOrFileRefusesTheSend()
        {
            OpenTabs();
            TapLast("Đăng ký khai sinh");
            ToFields();
            // The email is left empty while a photo is attached, so only the fields can fail.
            Fill(HT, skip: "Nhập thư điện tử");
            Attach(0);
            Assert.Equal("Vui lòng nhập đầy đủ thông tin !", Toast("Gửi hồ sơ"));
            Tap("(Quay lại)");
            Type("Nhập thư điện tử", "me@example.com");
            Tap("(Tiếp tục)");
            // With the fields complete, tapping close leaves the attachments short, and the send
            // now gives the attachment message.
            Tap("close");
            Assert.Equal("Vui lòng gửi đầy đủ hồ sơ đính kèm !", Toast("Gửi hồ sơ"));
            // Neither refusal stored a dossier.
            Assert.DoesNotContain(Store.T("hoSo"), x => x.S("UserName") == phone);
        }

        [Theory]
        [InlineData("Cấp giấy phép sửa chữa", "Nhập số tờ", "5a")]
        [InlineData("Đăng ký khai sinh", "Nhập số điện thoại của mẹ", "09123")]
        [InlineData("Đăng ký khai sinh", "Nhập thư điện tử", "me.example.com")]
        public void EachFieldTypeChecksItsValue(string thuTuc, string field, string bad)
        {
            OpenTabs();
            TapLast(thuTuc);
            ToFields();
            Fill(thuTuc.StartsWith("Cấp") ? XD : HT, field, bad);
            Assert.Equal("Vui lòng nhập đầy đủ thông tin !", Toast("Gửi hồ sơ"));
        }
    }
}
