/*
 * Tests on-site violation reports: sending with photos and video, required-field checks, the
 * sent-reports list with paging, filters and deletion, follow-up replies, likes, push navigation
 * and the public lookup. Mine returns this device's viPham rows, so sending tests expect exactly
 * one of them. Add seeds rows directly for list tests, and Media and Img tap camera and image
 * targets by file name.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Handset;
using VelvoMex.Server;
using Xamarin.Forms;
using Xunit;

namespace VelvoMex.Tests
{
    public class ViolationReportTests : AppTest
    {
        /// <summary>
        /// Created once per test run; File overwrites a name that is reused.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "velvomex-vptt")).FullName;
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// Named File, so inside the class it hides System.IO.File, which is why the real type is
        /// written out in full.
        /// </summary>
        static string File(string name, byte[] data) { var p = Path.Combine(Dir, name); System.IO.File.WriteAllBytes(p, data); return p; }
        /// <summary>
        /// Small byte arrays used as upload content; the stored files must equal them exactly.
        /// </summary>
        static readonly byte[] Png = { 137, 80, 78, 71, 13, 10, 26, 10, 1, 2 }, Mp4 = { 0, 0, 0, 24, 102, 116, 121, 112, 3 };

        /// <summary>
        /// Queues the file for the camera, taps camera.png, then the source chosen by how (Album,
        /// Quay phim or Chụp hình).
        /// </summary>
        void Media(string path, string how) { Phone.Do("photo " + path); Img("camera.png"); Tap(how); }
        /// <summary>
        /// ToArray copies the matches while the lock is held, so callers never enumerate the live
        /// table.
        /// </summary>
        JsonObject[] Mine() { lock (Store) return Store.T("viPham").Where(v => v.S("Imei") == DeviceId).ToArray(); }
        JsonObject Add(long tinhTrang, string viTri, int ngay = 0, long loaiVP = 1, long phuong = 101)
        {
            lock (Store)
            {
                // The id is drawn inside the same lock as the Add. LoaiPA comes from the kind:
                // below 4 gives 1, otherwise 2, e.g. kind 4 gives 2. ngay shifts the report time
                // in days, e.g. -120 is 120 days ago.
                var v = new JsonObject { ["ViPhamID"] = Store.NextId("viPham", "ViPhamID"), ["LoaiPA"] = loaiVP < 4 ? 1 : 2, ["LoaiViPhamID"] = loaiVP.ToString(), ["TenLoaiViPham"] = "Loại " + loaiVP,
                    ["PhuongID"] = phuong, ["ViTri"] = viTri, ["NoiDungPhanAnh"] = "Nội dung " + viTri, ["URL1"] = "/Upload/VPTT/seed1.png", ["Imei"] = DeviceId,
                    ["ThoiGianPhanAnh"] = J.Iso(DateTime.Now.AddDays(ngay)), ["TinhTrangID"] = tinhTrang, ["Hailong"] = false };
                Store.T("viPham").Add(v);
                return v;
            }
        }
        // Taps the first image showing this file after the first thing showing `after` (Tap(text) would take the whole row holding it).
        void Img(string file, string after = "")
        {
            Phone.Show();
            var t = Phone.Screen.Targets;
            // With an empty after, the first FindIndex returns the first target that has text,
            // since every string contains ""; the image search starts from that position and
            // matches the exact "(img file)" text.
            Screen = Phone.Tap(t.FindIndex(t.FindIndex(x => x.Text?.Contains(after) == true), x => x.Text == $"(img {file})") + 1);
        }
        string Open(string kind, string type) { Tap("Phản ánh\nhiện trường"); Tap(kind); return Tap(type); }
        // Fills the place, content and contact, sends, closes the answer and returns the one report stored.
        JsonObject Send(string place)
        {
            // Assert.Single both returns the row and fails when this device has none or several,
            // so Send fits only tests that start without reports of their own.
            Phone.Type("Số nhà", place); Phone.Type("Nội dung báo cáo", "Rác"); Phone.Type("thông tin liên hệ", "0909123456");
            Tap("GỬI TIN"); Tap("Đóng");
            return Assert.Single(Mine());
        }

        [Fact]
        public void ReportWithAPhotoAndAVideoIsStoredWithTheUploadedPathsAndListed()
        {
            Open("Phản ánh đô thị", "Xả rác nơi công cộng");
            // The form opens with ward and street already filled.
            Assert.Contains("Chọn Phường: Phường 3", Screen);
            Assert.Contains("Chọn Đường: Hùng Vương", Screen);
            Media(File("a.png", Png), "Album");
            Media(File("v.mp4", Mp4), "Quay phim");
            Phone.Type("Số nhà", "45 hẻm " + tag);
            // After viewing and going back, the typed house number must still be in its entry.
            Phone.Tap(1); Tap("Xem");
            Assert.Contains("entry: 45 hẻm " + tag, Phone.Back());
            Phone.Type("Nội dung báo cáo", "Rác đổ đầy hẻm");
            Phone.Type("thông tin liên hệ", "0909123456");
            Tap("GỬI TIN");
            var v = Assert.Single(Mine());
            Assert.Contains("Mã phản ánh của bạn là " + v.S("ViPhamID"), Screen);
            Tap("Đóng");
            Assert.StartsWith("=== ← Phản Ánh Đã Gửi", Screen);
            Assert.Contains("45 hẻm " + tag + ", Hùng Vương, Phường 3", Screen);
            // LoaiViPhamID 2 is the Xả rác nơi công cộng kind; the street id is 1005 and the
            // status starts at 1.
            Assert.Equal(("2", "Phường 3", 1005, "Rác đổ đầy hẻm", "0909123456", 1), (v.S("LoaiViPhamID"), v.S("TenPhuong"), v.L("DuongID"), v.S("NoiDungPhanAnh"), v.S("DienThoaiNguoiPhanAnh"), v.L("TinhTrangID")));
            // Photos go under /Upload/VPTT and videos under /Upload/Video, and both stored files
            // must equal the sent bytes.
            Assert.Matches("^/Upload/VPTT/[^/]+\\.png$", v.S("URL1"));
            Assert.Matches("^/Upload/Video/[^/]+\\.mp4$", v.S("URL2"));
            Assert.Equal(Png, System.IO.File.ReadAllBytes(Store.Full("WebSite" + v.S("URL1"))));
            Assert.Equal(Mp4, System.IO.File.ReadAllBytes(Store.Full("WebSite" + v.S("URL2"))));
        }

        [Fact]
        public void AnotherWardChosenAfterTheLocationDropsTheStreetOfTheFirst()
        {
            Open("Phản ánh đô thị", "Xả rác nơi công cộng");
            Phone.Type("Chọn Phường", "Phường 1");
            Media(File("w.png", Png), "Album");
            var v = Send("12 hẻm " + tag);
            Assert.Equal(101, v.L("PhuongID"));
            // Choosing Phường 1 after the prefilled location stores ward 101 and drops the first
            // ward's street.
            Assert.Null(v.S("TenDuong"));
        }

        [Fact]
        public void ARetriedSlotAfterAnEmptyUploadAddsNoSlotAndThreeFilesAreStored()
        {
            Open("Phản ánh đô thị", "Xả rác nơi công cộng");
            Media(File("empty.png", new byte[0]), "Album");
            for (int i = 0; i < 3; i++) Media(File("r.png", Png), "Album");
            var v = Send("7 hẻm " + tag);
            // The empty upload first, then three good photos, must leave three distinct non-empty
            // URLs, so the empty one holds no slot.
            Assert.Equal(3, new[] { v.S("URL1"), v.S("URL2"), v.S("URL3") }.Where(u => !string.IsNullOrEmpty(u)).Distinct().Count());
        }

        [Fact]
        public void OverdueDossierComplaintIsStoredAndListedUnderItsKind()
        {
            Open("Hồ sơ trễ hạn", "Hồ sơ trễ hẹn");
            Media(File("hs.png", Png), "Chụp hình");
            Phone.Type("Mô tả nội dung", "Hồ sơ " + tag + " quá hẹn 10 ngày");
            Tap("GỬI TIN");
            Tap("Đóng");
            Tap("Hồ sơ trễ hạn");
            Assert.Contains("Loại phản ánh: Hồ sơ trễ hạn", Screen);
            var v = Assert.Single(Mine());
            // This complaint type stores LoaiPA 3 and no house number.
            Assert.Equal((3, "Hồ sơ " + tag + " quá hẹn 10 ngày", null), (v.L("LoaiPA"), v.S("NoiDungPhanAnh"), v.S("SoNha")));
            Assert.StartsWith("/Upload/VPTT/", v.S("URL1"));
        }

        [Fact]
        public void ReportsWithARequiredFieldEmptyAreRefusedWithTheAppsMessageAndNotStored()
        {
            Open("Phản ánh đô thị", "Lấn chiếm vỉa hè");
            Tap("GỬI TIN");
            Assert.Contains("Vui lòng thực hiện ít nhất 1 hình hoặc video", Screen);
            Tap("Đóng");
            Media(File("r.png", Png), "Album");
            Tap("GỬI TIN");
            // Media is checked before the house number, so this message only appears once a photo
            // is attached.
            Assert.Contains("Vui lòng nhập số nhà hoặc địa điểm vi phạm", Screen);
            Tap("Đóng");
            Phone.Back(); Phone.Back();
            Tap("Hồ sơ trễ hạn"); Tap("Hồ sơ trễ hẹn");
            Phone.Type("Mô tả nội dung", "Không có ảnh");
            Tap("GỬI TIN");
            Assert.Contains("Vui lòng thực hiện ít nhất 1 hình hoặc video", Screen);
            Tap("Đóng");
            Assert.Empty(Mine());
        }

        [Fact]
        public void SentReportsArePagedFilteredAndDeleted()
        {
            // Row i is seeded i days ago, so 00 is newest. Rows 00-02 get status 3 and the rest
            // status 1. Every fourth row gets kind 2 and even rows get ward 102.
            for (int i = 0; i < 21; i++) Add(i < 3 ? 3 : 1, $"{tag}-{i:00}", -i, i % 4 == 0 ? 2 : 1, i % 2 == 0 ? 102 : 101);
            Tap("Phản ánh\nhiện trường"); Tap("Xem các phản ánh đã gửi");
            // The first page holds 20 rows, 00 to 19; one scroll brings in 20.
            Assert.Equal(Enumerable.Range(0, 20).Select(i => $"{i:00}"), Rows());
            Phone.Do("scroll");
            Assert.Equal(Enumerable.Range(0, 21).Select(i => $"{i:00}"), Rows());
            Tap("Xả rác nơi công cộng");
            // Tapping the kind filters to kind 2 rows (00, 04, ... 20), and the second tap at 716
            // clears it.
            Assert.Equal(new[] { "00", "04", "08", "12", "16", "20" }, Rows());
            Tap("Xả rác nơi công cộng");
            Phone.Tap("switch"); Phone.Type("Chọn Phường", "Phường 2");
            // Ward 102 keeps the even rows, 00 to 20, eleven in all.
            Assert.Equal(Enumerable.Range(0, 11).Select(i => $"{2 * i:00}"), Rows());
            Tap("Đã xử lý");
            // Đã xử lý keeps status 3, which among even rows is 00 and 02; these rows show no
            // delete icon.
            Assert.Equal(new[] { "00", "02" }, Rows());
            Assert.DoesNotContain("delete.png", Screen);
            Tap("Chưa xử lý");
            // Chưa xử lý keeps the even status-1 rows, 04 to 20; deleting the first removes 04 and
            // leaves 06 to 20.
            Assert.Equal(Enumerable.Range(2, 9).Select(i => $"{2 * i:00}"), Rows());
            Img("delete.png");
            Assert.Equal(Enumerable.Range(3, 8).Select(i => $"{2 * i:00}"), Rows());
            // The deleted row stays in the store with Deleted set.
            Assert.True(Mine().Single(v => v.S("ViTri") == tag + "-04").B("Deleted"));
        }

        /// <summary>
        /// Refreshes Screen from Phone.Show and returns the two-digit suffixes of this test's rows
        /// in screen order.
        /// </summary>
        string[] Rows() => System.Text.RegularExpressions.Regex.Matches(Screen = Phone.Show(), tag + "-(\\d\\d)").Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void AReportTransferredByDecisionShowsWhatWasTransferred()
        {
            lock (Store) Add(9, tag)["NoiDungChuyenQuyetDinh"] = "Chuyển Đội trật tự " + tag;
            Tap("Phản ánh\nhiện trường"); Tap("Xem các phản ánh đã gửi");
            Img("forward.png");
            Assert.Contains("Nội dung chuyển: Chuyển Đội trật tự " + tag, Screen);
        }

        [Fact]
        public void FollowUpLikeAndSatisfiedAreStoredAndAPushOpensTheSameReport()
        {
            var v = Add(3, tag);
            Tap("Phản ánh\nhiện trường"); Tap("Xem các phản ánh đã gửi");
            Img("forward.png");
            Assert.StartsWith("=== ← Chi Tiết Phản Ánh", Screen);
            // Target 1 on the detail opens the viewer on its one seeded file.
            Assert.Contains("Đính kèm 1/1", Phone.Tap(1));
            Screen = Phone.Back();
            Phone.Type("Tên người phản ánh", "Lê Văn " + tag);
            Phone.Type("Email/SĐT", "0909555666");
            Tap("Không hài lòng");
            // Không hài lòng without content is refused; with content, the reply is shown and
            // stored.
            Assert.Contains("Vui lòng nhập nội dung", Screen);
            Tap("Tắt");
            Phone.Type("Nhập nội dung phản ánh", "Vẫn còn vi phạm " + tag);
            Tap("Không hài lòng");
            Assert.Contains("Vẫn còn vi phạm " + tag, Screen);
            Tap("Thích");
            Assert.Contains("1 lượt thích", Screen);
            Tap("Hài Lòng");
            // Hài Lòng removes the reply section from the detail.
            Assert.DoesNotContain("TRẢ LỜI PHẢN ÁNH", Screen);
            lock (Store)
            {
                var p = Assert.Single(Store.T("phanAnh"), x => x.S("ViPhamID") == v.S("ViPhamID"));
                Assert.Equal(("Lê Văn " + tag, "0909555666", "Vẫn còn vi phạm " + tag), (p.S("TenNguoiPhanAnh"), p.S("ThongTinLienLac"), p.S("NoiDung")));
                Assert.True(v.B("Hailong"));
                Assert.Contains(Store.T("likes"), l => l.S("ID") == v.S("ViPhamID") && l.S("Imei") == DeviceId);
            }
            // A push for the same id opens that report's detail over the Khu Vực page, which Back
            // returns to.
            Screen = Phone.Do("notify key=VPTT ID=" + v.S("ViPhamID"));
            Assert.StartsWith("=== ← Chi Tiết Phản Ánh", Screen);
            Assert.Contains("Nội dung phản ánh: Nội dung " + tag, Screen);
            Assert.StartsWith("=== Khu Vực", Phone.Back());
        }

        [Fact]
        public void PublicLookupFiltersByDateAndOpensTheDetailWithItsMediaAndLike()
        {
            // Two kind-4 reports are seeded: a new one at status 5 and one 120 days old at status
            // 3.
            Add(5, tag + "-moi", 0, 4); Add(3, tag + "-cu", -120, 4);
            Tap("Phản ánh\nhiện trường");
            Assert.DoesNotContain("Tra cứu phản ánh", Screen);
            // At district 774 the app hides its "Tra cứu" entry, so the test runs the command that entry is bound to.
            Screen = Phone.Run(() => ((ViewModels.VPTT.ViPhamHomeViewModel)((NavigationPage)((FlyoutPage)Application.Current.MainPage).Detail).CurrentPage.BindingContext).GoChucNangCommand.Execute("/TraCuuViPham"));
            Tap("An ninh trật tự");
            Assert.Contains(tag + "-moi", Screen);
            Assert.DoesNotContain(tag + "-cu", Screen);
            Phone.Tap("switch");
            // Moving the first date field back 150 days brings the 120-day-old report into the
            // results.
            Screen = Phone.Type(Phone.Find("date:"), DateTime.Today.AddDays(-150).ToString("dd/MM/yyyy"));
            Assert.Contains(tag + "-cu", Screen);
            // after limits the search to icons following the -moi row, so its own forward icon is
            // tapped.
            Img("forward.png", tag + "-moi");
            Assert.StartsWith("=== ← Chi Tiết Phản Ánh", Screen);
            Assert.Contains("Nội dung phản ánh: Nội dung " + tag + "-moi", Screen);
            Tap("Thích");
            Assert.Contains("1 lượt thích", Screen);
            Img("seed1.png");
            Assert.StartsWith("=== ← Chi Tiết Phản Ánh", Phone.Back());
            Assert.Contains("TÌM KIẾM NÂNG CAO", Phone.Back());
        }
    }
}
