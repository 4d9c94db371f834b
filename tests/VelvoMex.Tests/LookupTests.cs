/*
 * Checks the lookups and web pages reached from the home tiles. Two tiles look up a receipt
 * number, typed or scanned, against records seeded in the server's store, and show the status and
 * date in their own formats. The public-service list and the web tiles open pages whose addresses
 * are checked against the server address the tests started.
 */
using System;
using Handset;
using Xunit;

namespace VelvoMex.Tests
{
    public class LookupTests : AppTest
    {
        /// <summary>
        /// Set by AppTest once the in-process server has started on its random port.
        /// </summary>
        static string Host => Environment.GetEnvironmentVariable("VELVOMEX_SERVER");

        /// <summary>
        /// Both tiles find the same dossier but label its status differently and format the receipt
        /// date differently, one with the time and one without.
        /// </summary>
        [Theory]
        [InlineData("Tra cứu tình", "Trạng thái: Đã trả kết quả cho công dân", "dd/MM/yyyy HH:mm")]
        [InlineData("Tra cứu hồ sơ", "Tình trạng: Đã trả kết quả", "dd/MM/yyyy")]
        public void TypedReceiptNumberShowsTheDossierAndAnUnknownOneShowsNoResult(string tile, string status, string date)
        {
            Tap(tile);
            // The number is typed in lower case; the screen shows it as stored, "HS2405-0001".
            Screen = Phone.Type("Số biên nhận", "hs2405-0001");
            Assert.Contains("Cấp giấy phép xây dựng nhà ở riêng lẻ", Screen);
            Assert.Contains("Số biên nhận: HS2405-0001", Screen);
            Assert.Contains("Người nộp hồ sơ: Nguyễn Thị Lan", Screen);
            Assert.Contains(status, Screen);
            var ngay = DateTime.Parse(Store.Find("hoSoTraCuu", "SoBienNhan", "HS2405-0001")["NgayNhan"].ToString());
            // The expected date comes from the stored NgayNhan in the theory's format, and the
            // trailing newline makes the line end there, so the date-only case fails if a time
            // follows.
            Assert.Contains("Ngày tiếp nhận: " + ngay.ToString(date) + Environment.NewLine, Screen);
            Tap("link");
            Assert.Contains("Lê Văn Sơn", Screen);

            // A new search on the same page must replace the earlier result, not add to it.
            Screen = Phone.Type("entry:", "ZZ-404");
            Assert.Contains("Không tìm thấy kết quả", Screen);
            Assert.DoesNotContain("Nguyễn Thị Lan", Screen);
        }

        [Theory]
        [InlineData("Tra cứu tình")]
        [InlineData("Tra cứu hồ sơ")]
        public void ScannedCodeComesBackToTheLookupAndIsSearched(string tile)
        {
            Tap(tile);
            Tap("barcode.png");
            // Typing into "camera" gives the code the scanner reads; both tiles then come back to
            // the same lookup page with it searched.
            Screen = Phone.Type("camera", "hs2405-0002");
            Assert.StartsWith("=== ← TRA CỨU TÌNH TRẠNG HỒ SƠ", Screen);
            Assert.Contains("entry: hs2405-0002", Screen);
            Assert.Contains("Người nộp hồ sơ: Trần Văn Bình", Screen);
            Screen = Phone.Back();
            Assert.Contains("Dịch vụ công", Screen);
            // Going back from the lookup must not have left a crash recorded on the phone's loop.
            Assert.Empty(Phone.Loop.Crashes);
        }

        [Fact]
        public void FieldsProcedureOpensThePortalPage()
        {
            Tap("Dịch vụ công");
            Tap("Hộ tịch");
            Tap("Đăng ký khai sinh");
            Assert.StartsWith("=== ← Dịch vụ công", Screen);
            // The page address is the server address plus "/web/" and the procedure's code, and
            // the page must have finished loading.
            Assert.Contains($"(web {Host}/web/HT-01)", Screen);
            Assert.DoesNotContain("loading", Screen);
            Screen = Phone.Back();
            Assert.Contains("Đăng ký khai sinh", Screen);
        }

        /// <summary>
        /// Each tile adds its own query to the address; the first adds none.
        /// </summary>
        [Theory]
        [InlineData("sự kiện", "/web/URL_TTSK")]
        [InlineData("cán bộ", "/web/URL_DGCB?ma=774")]
        [InlineData("sự hài lòng", "/web/URL_DGHLCQ?ma=18.98.H29")]
        public void WebTileOpensItsAddressWithTheDistrictCode(string tile, string path)
        {
            Tap(tile);
            Assert.Contains($"(web {Host}{path})", Screen);
            Assert.DoesNotContain("loading", Screen);
        }
    }
}
