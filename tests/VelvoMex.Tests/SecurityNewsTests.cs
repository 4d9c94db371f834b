/*
 * Covers the security hub and district news: wanted-list search, security news by kind with likes,
 * tips about a wanted person, and district news categories with paging. Likes reads the "N lượt
 * thích" counter, so like checks compare against the value before the tap instead of a fixed
 * count. The shared store may already hold likes from other runs.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Handset;
using VelvoMex.Server;
using Xunit;

namespace VelvoMex.Tests
{
    public class SecurityNewsTests : AppTest
    {
        /// <summary>
        /// An absent counter leaves the group empty, and int.Parse then throws.
        /// </summary>
        static int Likes(string screen) => int.Parse(Regex.Match(screen, @"(\d+) lượt thích").Groups[1].Value);

        [Fact]
        public void WantedListSearchesAndOpensTheRecordWithItsAttachment()
        {
            Tap("An ninh");
            Tap("TRUY NÃ TỘI PHẠM");
            Assert.Contains("Lê Thị Mai", Screen);
            // A keyword without diacritics must still list the Hùng record while dropping the
            // other one.
            Screen = Phone.Type("Nhập tìm kiếm", "hung");
            Assert.DoesNotContain("Lê Thị Mai", Screen);
            Tap("Nguyễn Văn Hùng");
            Assert.StartsWith("=== ← Công an Quận Mẫu", Screen);
            Assert.Contains("Hành vi Cướp tài sản", Screen);
            Assert.Contains("Đính kèm 1/1", Tap("Mở"));
        }

        [Fact]
        public void SecurityNewsListsByKindAndAnArticleIsLikedThenUnliked()
        {
            Tap("An ninh");
            Tap("AN TOÀN GIAO THÔNG");
            Assert.StartsWith("=== ← AN TOÀN GIAO THÔNG", Screen);
            Assert.Contains("Đội mũ bảo hiểm", Screen);
            Assert.DoesNotContain("Phòng chống cháy nổ", Screen);
            Tap("Phân luồng giao thông");
            Assert.Contains("Các tin liên quan:", Screen);
            Assert.Contains("Đội mũ bảo hiểm", Screen);
            int before = Likes(Screen);
            Tap("Thích");
            Assert.Equal(before + 1, Likes(Screen));
            // The like is stored keyed by news kind TinTucCongAn, article 3 and this device; the
            // second tap removes it and the counter returns to its start.
            Assert.Contains(Store.T("likes"), l => l.S("K") == "TinTucCongAn" && l.S("ID") == "3" && l.S("Imei") == DeviceId);
            Tap("Thích");
            Assert.Equal(before, Likes(Screen));
        }

        [Fact]
        public void TipNeedsAPhoneThenIsStoredAndAnswered()
        {
            var name = "Người báo " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Tap("An ninh");
            Tap("Lê Thị Mai");
            Tap("BÁO TIN");
            Assert.Contains("Đối tượng Lê Thị Mai", Screen);
            Screen = Phone.Type("Họ và tên", name);
            // Without a phone number the tip is refused and no baoTin row with this name exists.
            Assert.Contains("Vui lòng nhập thông tin liên lạc", Printed(() => Tap("(BÁO TIN)")));
            Assert.DoesNotContain(Store.T("baoTin"), t => t.S("HoTenNguoiBaoCao") == name);
            Screen = Phone.Type("Số điện thoại", "0909111222");
            Tap("(BÁO TIN)");
            Assert.Contains("Cảm ơn bạn đã cung cấp thông tin về đối tượng Lê Thị Mai", Screen);
            var tip = Store.T("baoTin").Single(t => t.S("HoTenNguoiBaoCao") == name);
            // The stored tip must point at police unit 2 with the given phone and TrangThai 1.
            Assert.Equal(("2", "0909111222", "1"), (tip.S("CongAnID"), tip.S("SoDienThoaiNguoiBaoCao"), tip.S("TrangThai")));
            Tap("Đóng");
            Assert.StartsWith("=== ← Công an Quận Mẫu", Screen);
        }

        [Fact]
        public void DistrictNewsFiltersByCategoryAndOpensAnArticleToLike()
        {
            Tap("của quận");
            Assert.StartsWith("=== ← TIN TỨC VÀ SỰ KIỆN", Screen);
            Assert.Contains("Hỗ trợ vốn", Screen);
            Tap("Danh mục");
            Tap("Văn hóa - Xã hội");
            Assert.Contains("Ngày hội văn hóa", Screen);
            Assert.DoesNotContain("Hỗ trợ vốn", Screen);
            Tap("Danh mục");
            Tap("Kinh tế");
            Assert.DoesNotContain("Ngày hội văn hóa", Screen);
            Tap("Hỗ trợ vốn");
            Assert.StartsWith("=== ← Hỗ trợ vốn cho hộ kinh doanh nhỏ", Screen);
            int before = Likes(Screen);
            Tap("Thích");
            Assert.Equal(before + 1, Likes(Screen));
            Assert.Contains(Store.T("likes"), l => l.S("K") == "TinTucZentaVan" && l.S("ID") == "5");
        }

        [Fact]
        public void DistrictNewsPagesTenAtATimeAsTheListScrolls()
        {
            // Next(100000) gives 0 to 99999, so the category value lies between 9000 and 108999
            // and is unlikely to clash with another run.
            int cat = 9000 + new Random().Next(100000);
            Store.T("danhMucTin").Add(new JsonObject { ["value"] = cat, ["tenVietTat"] = "P", ["text"] = "Phân trang " + cat });
            // Ids are category * 100 + i, e.g. 904201 to 904225 for category 9042. Article i is
            // posted i minutes before 2001-01-01, so article 01 is newest and 25 oldest.
            for (int i = 1; i <= 25; i++)
                Store.T("tinTuc").Add(new JsonObject { ["ID"] = cat * 100 + i, ["TieuDe"] = $"Tin {cat}-{i:00}", ["NoiDung"] = "<p>x</p>", ["NgayGioPostTin"] = J.Iso(new DateTime(2001, 1, 1).AddMinutes(-i)), ["LoaiTinTuc"] = 3, ["DonViThucHienID"] = cat });
            Tap("của quận");
            Tap("Danh mục");
            Tap("Phân trang " + cat);
            // The first load shows 20 of the 25 articles.
            Assert.Equal(20, Regex.Matches(Screen, $"Tin {cat}-").Count);
            Screen = Phone.Do("scroll");
            // After one scroll all 25 appear in order from 01 to 25, newest first.
            Assert.Equal(Enumerable.Range(1, 25).Select(i => $"Tin {cat}-{i:00}"), Regex.Matches(Screen, $"Tin {cat}-\\d+").Select(m => m.Value));
        }
    }
}
