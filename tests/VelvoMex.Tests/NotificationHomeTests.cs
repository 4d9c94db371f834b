using System;
using System.IO;
using System.Text.Json.Nodes;
using Handset;
using Plugin.FirebasePushNotification;
using Xunit;

namespace VelvoMex.Tests
{
    public class NotificationHomeTests : AppTest
    {
        static readonly string Id = Guid.NewGuid().ToString("N").Substring(0, 6);
        const string Home = "=== Khu Vực Mẫu Trực Tuyến";

        [Fact]
        public void TheBellListsTheNoticesNewestFirstWithTheirLinksOpening()
        {
            lock (Store) Store.T("notices").Add(new JsonObject { ["ID"] = 9000, ["TieuDe"] = "Mới " + Id, ["NoiDung"] = "Xem www.example.com/" + Id, ["DateCreate"] = DateTime.Now.ToString("s") });
            Phone.Tap(1);
            Assert.StartsWith("=== ← Thông báo", Screen = Phone.Show());
            Assert.True(Screen.IndexOf("Mới " + Id) < Screen.IndexOf("Lịch tiếp công dân") && Screen.IndexOf("Lịch tiếp công dân") < Screen.IndexOf("Tạm ngưng cấp nước"), Screen);
            var shown = new StringWriter();
            var console = Console.Out;
            Console.SetOut(shown);
            try { Phone.Tap(Phone.Find("Mới " + Id) + 1); Phone.Tap(Phone.Find("Lịch tiếp công dân") + 1); } finally { Console.SetOut(console); }
            Assert.Contains("[open] http://www.example.com/" + Id, shown.ToString());
            Assert.Contains("[open] http://example.com/lich-tiep-dan", shown.ToString());
        }

        [Fact]
        public void APushOfTheGeneralTopicOpensTheListOverTheHomePage()
        {
            Assert.StartsWith("=== ← Thông báo", Phone.Do("notify key=topic_thongbaochung"));
            Assert.Contains("Lịch tiếp công dân", Phone.Show());
            Assert.StartsWith(Home, Screen = Phone.Back());
            Assert.Contains("Ý kiến", Screen);
        }

        [Theory]
        [InlineData("key=UNKNOWN ID=2", Home)]
        [InlineData("key= ID=2", Home)]
        [InlineData("ID=2", Home)]
        [InlineData("key=VPTT ID=2", "Nhóm thanh niên hát karaoke lớn sau 23 giờ.")]
        public void APushOpensOnlyWhatItsKeyNames(string push, string shown)
        {
            Screen = Phone.Do("notify " + push);
            Assert.Contains(shown, Screen);
            if (shown == Home) Assert.StartsWith(Home, Screen);
        }

        [Fact]
        public void ATopicSwitchedOffIsUnsubscribedAndStaysOffAfterARestart()
        {
            Phone.Tap(1);
            Tap("Cài đặt");
            Phone.Tap(Phone.Find("Thông báo chung") + 1);
            Tap("Lưu");
            Assert.Equal(new[] { "topic_tintuc" }, CrossFirebasePushNotification.Current.SubscribedTopics);

            DeviceServices.Start();
            Screen = Phone.Run(() => new App(new DeviceServices()).SendStart());
            Phone.Tap(1);
            Tap("Cài đặt");
            Assert.Contains("Thông báo chung · [3] switch: off", Screen);
            Assert.Contains("Tin tức sự kiện · [5] switch: on", Screen);
            Phone.Tap(3);
            Tap("Lưu");
            Assert.Equal(new[] { "topic_thongbaochung", "topic_tintuc" }, CrossFirebasePushNotification.Current.SubscribedTopics);
        }

        [Theory]
        [InlineData("VelroVel_Old", "KHU VỰC MẪU", "Phản ánh", "=== ← DANH MỤC PHẢN ÁNH")]
        [InlineData("VelroVel_Old", "Lấy số giao", "Đánh giá\ncán bộ", "(web http://127.0.0.1:{port}/web/URL_DGCBTK)")]
        [InlineData("Pribefen", "NỘP HỒ SƠ", "TRA CỨU\nTÌNH TRẠNG", "=== ← TRA CỨU TÌNH TRẠNG HỒ SƠ")]
        [InlineData("Pribefen", "TIN TỨC", "icDGHLCAQuan", "(web http://127.0.0.1:{port}/web/URL_DGHLCA?imei={imei})")]
        public void TheOtherDistrictHomesShowTheirTilesAndOpenTheirPages(string home, string tile, string tap, string shown)
        {
            Screen = Phone.Run(() => ((App)Xamarin.Forms.Application.Current).NavigationService.NavigateAsync("/MenuLeft/NavigationPage/" + home));
            Assert.StartsWith(Home, Screen);
            Assert.Contains("(img 1.png)", Screen);
            Assert.Contains(tile, Screen);
            Tap(tap);
            Assert.Contains(shown.Replace("{port}", new Uri(Environment.GetEnvironmentVariable("VELVOMEX_SERVER")).Port.ToString())
                .Replace("{imei}", new VelvoMex.Commons.Settings.AppSettings().Imei), Screen);
        }
    }
}
