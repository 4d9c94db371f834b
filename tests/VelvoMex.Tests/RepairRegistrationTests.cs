/*
 * Covers repair registrations: filling the four-step form, then tracking, editing, deleting and
 * filtering rows of the congTrinh table. Fill covers steps 1-3 and Attach adds photos for the last
 * step. Seed instead writes rows straight into the store for this device and opens the lookup
 * list, so list tests skip the form. Stored finds a row by sender name, which the tag makes
 * unique. It is called again after each action because the tests assert the store's current
 * values.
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
    public class RepairRegistrationTests : AppTest
    {
        /// <summary>
        /// Per instance, and xUnit makes a new instance for each test, so every test gets its own
        /// tag.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 6);

        // Taps the item showing exactly this text, not a list row that holds it.
        void TapItem(string text) => Screen = Phone.Tap(int.Parse(Regex.Match(Phone.Show(), $@"\[(\d+)\] {Regex.Escape(text)}").Groups[1].Value));

        /// <summary>
        /// Null when nothing is stored under the name, which lets tests prove nothing was sent; it
        /// throws if two rows share the name.
        /// </summary>
        JsonObject Stored(string name) => Store.T("congTrinh").SingleOrDefault(o => o.S("TenNguoiGui") == name);

        // Steps 1-3 of the form; the attachments step is left on screen.
        void Fill(string name, string phone)
        {
            Tap("Đăng ký\nsửa chữa"); Tap("Đăng ký sửa chữa"); Tap("Tiếp tục");
            Phone.Type("Nhập họ tên", name); Phone.Type("Nhập số chứng minh", "079123456789"); Phone.Type("Nhập số điện thoại", phone);
            Tap("Tiếp tục");
            Phone.Type("Nhập số nhà", "15A"); Phone.Type("Nhập diện tích", "72"); Phone.Type("Chọn Phường", "Phường 1");
            Phone.Type("Chọn Đường", "Nguyễn Trãi"); Phone.Type("Nhập nội dung", "Sửa mái " + tag);
            Tap("Tiếp tục");
        }

        // Takes a photo into the category whose add button is item n.
        void Attach(int n) { Phone.Do("photo " + Photo); Phone.Tap(n); Screen = Tap("Chụp hình"); }

        // Registrations of this device as staff would have moved them: (name, status, ward).
        void Seed(params (string name, int tt, int phuong)[] rows)
        {
            // The module is opened before DeviceId is read and the rows are written with it.
            Tap("Đăng ký\nsửa chữa");
            var imei = DeviceId;
            int i = 0;
            // Each row is sent one hour earlier than the last (first 1h ago, second 2h ago), and
            // its ward name is derived from the id: 101 gives Phường 1, 102 gives Phường 2.
            foreach (var (name, tt, phuong) in rows)
                Store.T("congTrinh").Add(new JsonObject
                {
                    ["CongTrinhID"] = Store.NextId("congTrinh", "CongTrinhID"), ["TenNguoiGui"] = name, ["SdtNguoiGui"] = "0901111222", ["ImeiNguoiGui"] = imei,
                    ["LoDatSo"] = "5", ["DienTich"] = "40", ["PhuongXaID"] = phuong, ["TenPhuongXa"] = "Phường " + (phuong - 100), ["NoiDungDeNghi"] = "Sơn lại",
                    ["NgayGui"] = J.Iso(DateTime.Now.AddHours(-++i)), ["FileHTCT"] = "/Upload/DKSC/seed1.png☺", ["IDTinhTrang"] = tt, ["isDelete"] = false
                });
            Tap("Tra cứu");
        }

        [Fact]
        public void RegisterARepairInFourStepsStoresItAndListsItAsReceived()
        {
            var name = "Lê An " + tag;
            Fill(name, "0912345678");
            // Attach's index is the add button of a photo category on the attachments step; 7, 6
            // and 5 fill three categories.
            Attach(7); Attach(6); Attach(5);
            Tap("Gửi hồ sơ");
            Assert.StartsWith("=== ← Tiếp nhận", Screen);
            Assert.Contains($"Người gửi: {name} - 0912345678", Screen);
            Assert.Contains("Lô đất số 15A, Nguyễn Trãi, Phường 1", Screen);
            var o = Stored(name);
            Assert.Equal(1, o.L("IDTinhTrang"));
            // Three photos must give three stored paths under /Upload/DKSC/.
            Assert.Equal(3, J.Split(o.S("FileHTCT")).Count(p => p.StartsWith("/Upload/DKSC/")));
            Assert.Equal(DeviceId, o.S("ImeiNguoiGui"));
        }

        [Fact]
        public void TrackMyRegistrationsEditDeleteAndOpenTheDetailWithItsPictureAndHistory()
        {
            string keep = "Giữ " + tag, drop = "Xoá " + tag;
            Seed((drop, 1, 101), (keep, 1, 101));
            Assert.Contains(drop, Screen); Assert.Contains(keep, Screen);
            // TapItem matches "[n] " followed by the text, so it hits the more_vert or Xóa item
            // itself rather than a row containing the word; the first row's menu acts on drop.
            TapItem("more_vert"); TapItem("Xóa"); Tap("Đồng ý");
            Assert.DoesNotContain(drop, Screen);
            // Deletion keeps the row and only sets isDelete.
            Assert.True(Stored(drop).B("isDelete"));

            TapItem("more_vert"); TapItem("Sửa");
            Assert.Contains("CẬP NHẬT", Screen);
            // Fields are found by what they currently show: the area entry holding 40, the ward
            // picker on Phường 1 and the empty street picker.
            Phone.Type("entry: 40", "65"); Phone.Type("picker Phường 1", "Phường 2"); Phone.Type("picker :", "An Dương Vương");
            Tap("Lưu");
            Assert.Contains("Lô đất số 5, An Dương Vương, Phường 2", Screen);
            Assert.Equal("65", Stored(keep).S("DienTich"));
            // Phường 2 is stored as ward id 102, matching Seed's 100 + n numbering.
            Assert.Equal(102, Stored(keep).L("PhuongXaID"));

            TapItem("Chi tiết");
            Assert.Contains($"Người gửi: {keep}", Screen);
            Assert.Contains("Diện tích (m²): 65", Screen);
            Tap("Tệp đính kèm"); Tap("seed1.png");
            Assert.Contains("[photobrowser] show: " + Environment.GetEnvironmentVariable("VELVOMEX_SERVER") + "/App.Q5/WebSite/Upload/DKSC/seed1.png", Printed(() => Tap("(img seed1.png)")));
            Phone.Back();
            Tap("Quá trình xử lý");
            Assert.Contains("Người dân cập nhật thông tin đăng ký.", Screen);
        }

        [Fact]
        public void AnEditThatRemovesEveryAttachmentStoresNone()
        {
            var name = "Bỏ tệp " + tag;
            Seed((name, 1, 101));
            TapItem("more_vert"); TapItem("Sửa");
            // Removing the only seeded file and saving leaves FileHTCT without a value.
            TapItem("close");
            Tap("Lưu");
            Assert.Null(Stored(name).S("FileHTCT"));
        }

        [Fact]
        public void AFileAddedOnTheEditPageOpensTheViewerOnItself()
        {
            Seed(("Thêm tệp " + tag, 1, 101));
            TapItem("more_vert"); TapItem("Sửa");
            Attach(5); Attach(5);
            // The seeded file plus two added ones make three, and target 10 opens the viewer on
            // the last added file, 3/3.
            Screen = Phone.Tap(10);
            Assert.StartsWith("=== ← Đính kèm 3/3", Screen);
        }

        [Fact]
        public void AVerifiedFileOpensTheFilesOfItsOwnRowWhileALaterRowIsOpen()
        {
            string a = "Mở A " + tag, b = "Mở B " + tag;
            Seed((a, 5, 101), (b, 5, 101));
            Stored(a)["FileXacMinh"] = "/Upload/DKSC/xmA.png";
            Stored(b)["FileXacMinh"] = "/Upload/DKSC/xmB.png";
            Screen = Phone.Tap(2);
            // A's verified files are opened first, then the second match opens B's, so both are
            // open when xmA.png is tapped and must still show A's file.
            TapItem("Tệp đính kèm đã xác minh");
            Screen = Phone.Tap(int.Parse(Regex.Matches(Screen, @"\[(\d+)\] Tệp đính kèm đã xác minh")[1].Groups[1].Value));
            TapItem("xmA.png");
            Assert.Contains("(img xmA.png)", Screen);
        }

        [Fact]
        public void APushWithKeyDKSCOpensThatRegistrationOverTheHomePage()
        {
            // Registration 2 is in the Hẹn xác minh state and opens over home, so Back returns to
            // the home page.
            Screen = Phone.Do("notify key=DKSC ID=2");
            Assert.StartsWith("=== ← CHI TIẾT ĐĂNG KÝ SỬA CHỮA", Screen);
            Assert.Contains("Tình trạng: Hẹn xác minh", Screen);
            Screen = Phone.Back();
            Assert.Contains("sửa chữa nhà", Screen);
        }

        [Fact]
        public void TheChecksBeforeSendingRefuseWithTheAppsMessageAndSendNothing()
        {
            var name = "Sai " + tag;
            // A nine-digit phone passes the form steps and is refused only when sending.
            Fill(name, "912345678");
            Attach(7); Attach(6);
            Assert.Contains("Số điện thoại nhập không đúng", Printed(() => Tap("Gửi hồ sơ")));
            Tap("Quay lại"); Tap("Quay lại");
            Phone.Type("entry: 912345678", "0912345678");
            Tap("Tiếp tục"); Tap("Tiếp tục");
            Assert.Contains("Vui lòng gửi đầy đủ hồ sơ đính kèm !", Printed(() => Tap("Gửi hồ sơ")));
            for (int i = 0; i < 5; i++) Attach(5);
            // Five more photos in one category are accepted and the sixth is refused, so the
            // screen holds 2 + 5 = 7 images; Split yields one piece more than the matches, hence
            // the -1.
            Assert.Contains("Tải tối đa chỉ 5 tập tin", Printed(() => Attach(5)));
            Assert.Equal(7, Screen.Split("(img ").Length - 1);
            Assert.Null(Stored(name));
            Tap("Gửi hồ sơ");
            Assert.Equal(7, J.Split(Stored(name).S("FileHTCT")).Length);
        }

        [Fact]
        public void TheTabsListByStatusAndTheFiltersNarrowTheList()
        {
            string r = "Nhận A " + tag, r2 = "Nhận B " + tag, h = "Hẹn " + tag, x = "XM " + tag, d = "Duyệt " + tag, g = "Giấy " + tag;
            Seed((r, 1, 101), (r2, 1, 102), (h, 2, 101), (x, 3, 101), (d, 4, 101), (g, 5, 102));
            Assert.Contains(r, Screen); Assert.Contains(r2, Screen); Assert.DoesNotContain(h, Screen); Assert.DoesNotContain(d, Screen);
            // Typing r2 into the search entry narrows the first tab, which shows status 1 only, to
            // that row. The tag then matches every seeded row again, and the ward filter Phường 2
            // leaves r2 (ward 102).
            Screen = Phone.Type("entry:", r2);
            Assert.DoesNotContain(r, Screen); Assert.Contains(r2, Screen);
            Phone.Type("entry:", tag); Phone.Type("switch", "on");
            Screen = Phone.Type("Chọn Phường", "Phường 2");
            Assert.DoesNotContain(r, Screen); Assert.Contains(r2, Screen);

            // Tab 2 shows the status 5 row but not status 4; the Hẹn xác minh and Đã xác minh
            // filters pick statuses 2 and 3, and tab 3 holds status 4.
            Screen = Phone.Tap(2);
            Assert.Contains(g, Screen); Assert.DoesNotContain(d, Screen);
            Phone.Type("switch", "on");
            Screen = Tap("Hẹn xác minh");
            Assert.Contains(h, Screen); Assert.DoesNotContain(x, Screen); Assert.DoesNotContain(d, Screen); Assert.DoesNotContain("more_vert", Screen);
            Screen = Tap("Đã xác minh");
            Assert.Contains(x, Screen); Assert.DoesNotContain(h, Screen);
            Screen = Phone.Tap(3);
            Assert.Contains(d, Screen); Assert.DoesNotContain(x, Screen); Assert.DoesNotContain(r2, Screen); Assert.DoesNotContain("more_vert", Screen);
        }

        [Fact]
        public void DeleteIsRefusedOnceTheRegistrationIsNoLongerReceived()
        {
            string a = "Đã hẹn " + tag;
            Seed((a, 1, 101));
            TapItem("more_vert");
            // The status changes in the store after the menu is shown, so the app's row is out of
            // date and the delete must still be refused with isDelete left false.
            Stored(a)["IDTinhTrang"] = 2;
            Assert.Contains("Xóa thất bại", Printed(() => { TapItem("Xóa"); Tap("Đồng ý"); }));
            Assert.False(Stored(a).B("isDelete"));
        }
    }
}
