/*
 * Drives the opinion (ý kiến) flow and the app-information pages, then checks both the rendered
 * screen text and the rows that reach the server store. SendOpinion is the shared path for the
 * opinion tests. It fills the form and stops on the answer dialog, so each caller asserts the
 * message and taps Đóng itself. Titles carry the random Id, so lookups in the shared store match
 * only this run's rows.
 */
using System;
using System.IO;
using System.Linq;
using Handset;
using Xunit;

namespace VelvoMex.Tests
{
    public class OpinionFeedbackTests : AppTest
    {
        /// <summary>
        /// Static, so one value serves every test of the class in a run: the first six hex digits
        /// of a new GUID, giving titles such as "Vỉa hè 3f9a1c".
        /// </summary>
        static readonly string Id = Guid.NewGuid().ToString("N").Substring(0, 6);

        // Home tile -> list -> "+" -> the form filled (a field for each value given) -> "Gửi ý kiến".
        string SendOpinion(string title, string name, string email)
        {
            Tap("Ý kiến");
            // Target 1 on the list page is the "+" of the flow above; it is tapped by index, not
            // by label.
            Phone.Tap(1);
            Phone.Type("Nhập tiêu đề", title); Phone.Type("Nội dung", "Quán lấn chiếm vỉa hè"); Phone.Type("Chọn lĩnh vực", "Môi trường");
            // A null name skips the field entirely, which is how the refusal theory gets its
            // no-name case; a null email at 22 works the same way.
            if (name != null) Phone.Type("họ và tên", name);
            Phone.Type("số điện thoại", "0909000111"); Phone.Type("chổ ở", "5 Lê Lợi");
            if (email != null) Phone.Type("Email", email);
            return Tap("Gửi ý kiến");
        }

        [Fact]
        public void AFirstTimeUsersOpinionIsSentListedAndOpened()
        {
            Assert.Contains("Gửi thành công", SendOpinion("Vỉa hè " + Id, "Lê An", "an@example.com"));
            Tap("Đóng");
            Assert.StartsWith("=== ← DANH SÁCH Ý KIẾN CỬ TRI", Screen);
            Assert.Contains("Vỉa hè " + Id + " · Ngày Nhận: " + DateTime.Now.ToString("dd/MM/yyyy") + " · Nội Dung : Môi trường", Screen);
            // Single fails on zero or several matching rows, which is why the title carries Id.
            var stored = Store.T("yKien").Single(y => y["TenTinNong"]?.ToString() == "Vỉa hè " + Id);
            Assert.Equal(DeviceId, stored["Imei"].ToString());
            Screen = Phone.Tap(Phone.Find("Vỉa hè " + Id) + 1);
            Assert.StartsWith("=== ← Nội dung ý kiến", Screen);
            Assert.Contains("Lê An - 0909000111 - an@example.com - 5 Lê Lợi", Screen);
            Assert.Contains("Đã tiếp nhận", Screen);
        }

        [Theory]
        [InlineData("Lê An", "an.example.com", "Email chưa đúng")]
        [InlineData(null, "an@example.com", "Thông tin không hợp lệ")]
        public void AnOpinionWithABadEmailOrNoNameIsRefused(string name, string email, string message)
        {
            // The name is appended to the title so the two theory rows get different titles; a
            // null name appends nothing.
            Assert.Contains(message, SendOpinion("Từ chối " + Id + name, name, email));
            Tap("Đóng");
            // The form page is still shown rather than the list header DANH SÁCH Ý KIẾN CỬ TRI
            // that follows a successful send.
            Assert.StartsWith("=== ← Ý KIẾN CỬ TRI", Screen);
            Assert.DoesNotContain(Store.T("yKien"), y => y["TenTinNong"]?.ToString() == "Từ chối " + Id + name);
        }

        [Fact]
        public void TheListHoldsOnlyThisDevicesOpinionsAndTheirHandling()
        {
            // The device id file is written before the list is opened, so the list is read for
            // TEST-IMEI-0001; the two titles asserted below are expected under that id.
            File.WriteAllText(Path.Combine(Phone.DataDir, "device-id.txt"), "TEST-IMEI-0001");
            lock (Store) Store.T("yKien").Add(new System.Text.Json.Nodes.JsonObject { ["TinNongID"] = 900000, ["TenTinNong"] = "Khác " + Id, ["NgayNhan"] = "2024-01-01T00:00:00", ["Imei"] = "OTHER-" + Id });
            Tap("Ý kiến");
            Assert.DoesNotContain("Khác " + Id, Screen);
            // Kênh bốc mùi must sit above index 0 and before Đèn đường hỏng, so both titles are
            // present and in that order; the screen text is passed as the failure message.
            Assert.True(Screen.IndexOf("Kênh bốc mùi") < Screen.IndexOf("Đèn đường hỏng") && Screen.IndexOf("Kênh bốc mùi") > 0, Screen);
            Screen = Phone.Tap(Phone.Find("Đèn đường hỏng") + 1);
            Assert.Contains("Đèn đường trước nhà hỏng 2 tuần.", Screen);
            Assert.Contains("Đang xử lý", Screen);
        }

        [Fact]
        public void FeedbackIsStoredAsNameAndPhoneWithItsContentThenThanksAndBack()
        {
            Phone.Do("menu");
            Tap("Thông tin ứng dụng");
            Tap("Góp ý");
            Phone.Type("Nhập họ và tên", "Lê An"); Phone.Type("Nhập số điện thoại", "0909000111"); Phone.Type("Nhập nội dung", "Góp ý " + Id);
            Assert.Contains("Cám ơn Ông(Bà) đã đóng góp ý kiến", Tap("GỬI GÓP Ý"));
            Tap("Đóng");
            Assert.StartsWith("=== THÔNG TIN ỨNG DỤNG", Screen);
            // Sender name and phone are stored joined as "name - phone" in a single field.
            Assert.Contains(Store.T("gopY"), g => g["NoiDung"]?.ToString() == "Góp ý " + Id && g["ThongTinNguoiGui"]?.ToString() == "Lê An - 0909000111");
        }

        [Fact]
        public void TheInformationPagesShowTheVersionOpenTheVendorSiteAndThePrivacyPolicy()
        {
            Phone.Do("menu");
            Assert.Contains("Phiên bản v " + Xamarin.Essentials.AppInfo.VersionString, Tap("Thông tin ứng dụng"));
            // Opening the website changes no screen, so the check reads the printed [open] line
            // instead.
            Assert.Contains("[open] http://vendor-site.example/", Printed(() => Tap("Website")));
            Phone.Do("menu");
            Tap("Điều khoản sử dụng");
            Assert.StartsWith("=== ← CHÍNH SÁCH BẢO MẬT", Tap("Chính sách bảo mật"));
            Assert.StartsWith("=== ĐIỀU KHOẢN SỬ DỤNG", Phone.Back());
        }
    }
}
