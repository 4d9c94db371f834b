/*
 * Tests notifications and the home pages: the bell's list of notices, pushes that open pages,
 * topic subscriptions kept across a restart, and the tiles of other district homes. Notices are
 * seeded in the server's store, and pushes are simulated with the phone's "notify" command. What
 * the app prints for opened links and push subscriptions is caught with Printed or read from
 * AtStart, the output of the first start.
 */
using System;
using System.Text.Json.Nodes;
using Handset;
using Xunit;

namespace VelvoMex.Tests
{
    public class NotificationHomeTests : AppTest
    {
        /// <summary>
        /// Static, so all tests of this class share the same 6 hex characters.
        /// </summary>
        static readonly string Id = Guid.NewGuid().ToString("N").Substring(0, 6);
        const string Home = "=== Khu Vực Mẫu Trực Tuyến";

        [Fact]
        public void TheBellListsTheNoticesNewestFirstWithTheirLinksOpening()
        {
            // Dated now, so the new notice must come before the seeded ones in a newest-first
            // list.
            lock (Store) Store.T("notices").Add(new JsonObject { ["ID"] = 9000, ["TieuDe"] = "Mới " + Id, ["NoiDung"] = "Xem www.example.com/" + Id, ["DateCreate"] = DateTime.Now.ToString("s") });
            // Target 1 is the bell, which opens the notices list.
            Phone.Tap(1);
            Assert.StartsWith("=== ← Thông báo", Screen = Phone.Show());
            // The screen is passed as the message, so a failure shows the order found.
            Assert.True(Screen.IndexOf("Mới " + Id) < Screen.IndexOf("Lịch tiếp công dân") && Screen.IndexOf("Lịch tiếp công dân") < Screen.IndexOf("Tạm ngưng cấp nước"), Screen);
            // The link of a notice is the target just after its title; the launcher prints each
            // opened address.
            var shown = Printed(() => { Phone.Tap(Phone.Find("Mới " + Id) + 1); Phone.Tap(Phone.Find("Lịch tiếp công dân") + 1); });
            Assert.Contains("[open] http://www.example.com/" + Id, shown);
            Assert.Contains("[open] http://example.com/lich-tiep-dan", shown);
        }

        [Fact]
        public void APushOfTheGeneralTopicOpensTheListOverTheHomePage()
        {
            // A push for the general topic opens the list directly, and going back shows the home
            // beneath it.
            Assert.StartsWith("=== ← Thông báo", Phone.Do("notify key=topic_thongbaochung"));
            Assert.Contains("Lịch tiếp công dân", Phone.Show());
            Assert.StartsWith(Home, Screen = Phone.Back());
            Assert.Contains("Ý kiến", Screen);
        }

        /// <summary>
        /// A key that is unknown, empty or absent opens nothing, so the phone stays on the home
        /// page.
        /// </summary>
        [Theory]
        [InlineData("key=UNKNOWN ID=2", Home)]
        [InlineData("key= ID=2", Home)]
        [InlineData("ID=2", Home)]
        public void APushOpensOnlyWhatItsKeyNames(string push, string shown)
        {
            Screen = Phone.Do("notify " + push);
            Assert.Contains(shown, Screen);
            // Starting with the home title shows that no page was pushed over it.
            if (shown == Home) Assert.StartsWith(Home, Screen);
        }

        [Fact]
        public void AFirstStartSubscribesEveryTopicAndOneSwitchedOffStaysOffAfterARestart()
        {
            Assert.Contains("[push] subscribed to topic_thongbaochung", AtStart);
            Assert.Contains("[push] subscribed to topic_tintuc", AtStart);
            Phone.Tap(1);
            Tap("Cài đặt");
            // Each topic's switch is the target just after its label.
            Phone.Tap(Phone.Find("Thông báo chung") + 1);
            // Saving unsubscribes every topic and then subscribes again only those switched on.
            var said = Printed(() => Tap("Lưu"));
            Assert.Contains("[push] unsubscribed from every topic", said);
            Assert.Contains("[push] subscribed to topic_tintuc", said);
            Assert.DoesNotContain("topic_thongbaochung", said);

            // A restart on the same device keeps the settings file set in the constructor, so no
            // subscription is repeated.
            Assert.DoesNotContain("[push]", StartApp());
            Phone.Tap(1);
            Tap("Cài đặt");
            Assert.Contains("Thông báo chung · [3] switch: off", Screen);
            Assert.Contains("Tin tức sự kiện · [5] switch: on", Screen);
            // Target 3 is the general topic's switch, so tapping it turns it back on before
            // saving.
            Phone.Tap(3);
            Assert.Contains("[push] subscribed to topic_thongbaochung", Printed(() => Tap("Lưu")));
        }

        [Theory]
        [InlineData("VelroVel_Old", "KHU VỰC MẪU", "Phản ánh", "=== ← DANH MỤC PHẢN ÁNH")]
        [InlineData("VelroVel_Old", "Lấy số giao", "Đánh giá\ncán bộ", "(web http://127.0.0.1:{port}/web/URL_DGCBTK)")]
        [InlineData("Pribefen", "NỘP HỒ SƠ", "TRA CỨU\nTÌNH TRẠNG", "=== ← TRA CỨU TÌNH TRẠNG HỒ SƠ")]
        [InlineData("Pribefen", "TIN TỨC", "icDGHLCAQuan", "(web http://127.0.0.1:{port}/web/URL_DGHLCA?imei={imei})")]
        public void TheOtherDistrictHomesShowTheirTilesAndOpenTheirPages(string home, string tile, string tap, string shown)
        {
            // The app opens these homes only for districts 785 and 776; ConnectAPI.QuanID is fixed at 774, so the test navigates to them.
            Screen = Phone.Run(() => ((App)Xamarin.Forms.Application.Current).NavigationService.NavigateAsync("/MenuLeft/NavigationPage/" + home));
            // Every district home begins with the same title and shows the image "1.png".
            Assert.StartsWith(Home, Screen);
            Assert.Contains("(img 1.png)", Screen);
            Assert.Contains(tile, Screen);
            Tap(tap);
            // The server listens on a port chosen at start, so "{port}" is read from
            // VELVOMEX_SERVER, and "{imei}" becomes this phone's device id.
            Assert.Contains(shown.Replace("{port}", new Uri(Environment.GetEnvironmentVariable("VELVOMEX_SERVER")).Port.ToString())
                .Replace("{imei}", DeviceId), Screen);
        }
    }
}
