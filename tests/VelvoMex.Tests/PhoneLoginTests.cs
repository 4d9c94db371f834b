/*
 * Checks the phone-number login in front of the queue-number (Lấy số) features. A verified number
 * gets stored tokens and continues to the tapped tile's page, and a taken number shows up in the
 * history. A wrong code leaves the app logged out.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Handset;
using VelvoMex.Server;
using Xunit;

namespace VelvoMex.Tests
{
    public class PhoneLoginTests : AppTest
    {
        /// <summary>
        /// "09" plus a random eight-digit part gives a ten-digit number such as 0912345678, new for
        /// each test, so tokens and tickets looked up by it belong to this test alone.
        /// </summary>
        readonly string phone = "09" + Random.Shared.Next(10000000, 99999999);

        // Taps "Lấy số" on the row of this counter.
        void TakeAt(string counter) => Screen = Phone.Tap(int.Parse(Regex.Match(Phone.Show(), $@"{Regex.Escape(counter)}[^\[]*\[(\d+)\] \(Lấy số\)").Groups[1].Value));

        [Theory]
        [InlineData("Lấy số", "=== ← Lấy số thứ tự")]
        [InlineData("Nộp hồ sơ\nxây", "=== ← Nộp hồ sơ")]
        [InlineData("Đăng ký đơn", "=== ← ĐIỀU KHOẢN ĐĂNG KÝ ĐO VẼ")]
        public void VerifyingThePhoneLogsInRegistersItsTokenAndGoesOnByTheTile(string tile, string next)
        {
            Assert.StartsWith(next, LogIn(phone, tile));
            Assert.NotEmpty(Store.TokensOf(phone));
            Phone.Back();
            // Tapping Lấy số again goes straight to its page instead of to phone verification,
            // which shows the login was kept.
            Tap("Lấy số");
            Assert.StartsWith("=== ← Lấy số thứ tự", Screen);
        }

        [Fact]
        public void TakeANumberAtACounterThenSeeItInTheHistoryAndOpenTheHelp()
        {
            LogIn(phone);
            Assert.Contains("Quầy 2 - Đất đai, xây dựng · Số đã cấp:", Screen);
            // TakeAt takes the first "[n] (Lấy số)" after the counter label with no '[' in
            // between, meaning the button on that counter's own row.
            TakeAt("Quầy 2");
            // The group is empty when the success message is missing, which the next assertion
            // rejects.
            var so = Regex.Match(Screen, @"Lấy số thành công\. Số thứ tự của bạn là (\d+) tại Quầy 2").Groups[1].Value;
            Assert.NotEqual("", so);
            Tap("Đồng ý");
            Assert.Contains($"Quầy 2 - Đất đai, xây dựng · Số thứ tự: {so} · Đăng ký lúc:", Screen);
            Assert.Equal(so, Store.T("tickets").Single(t => t.S("SoDienThoai") == phone).S("SoThuTu"));
            Tap("icon_help_white.png");
            Assert.StartsWith("=== ← Đính kèm 1/1", Screen);
            Assert.Contains("HDBOOKSO.jpg", Screen);
        }

        [Fact]
        public void AWrongCodeIsRefusedAndLeavesTheAppLoggedOut()
        {
            Tap("Lấy số");
            Phone.Type("Nhập số điện thoại", phone);
            Tap("Nhận mã xác thực");
            // Types whichever of 000000 and 111111 differs from the issued code, so the code is
            // wrong whatever the store issued.
            Phone.Type("Mã xác thực", Store.Otp[phone].Code == "000000" ? "111111" : "000000");
            Tap("Xác nhận");
            Assert.Contains("Vui lòng kiểm tra lại mã xác thực", Screen);
            Tap("Tắt"); Phone.Back(); Phone.Back();
            Tap("Lấy số");
            // Verification is asked for again, so the refused code left no login behind.
            Assert.StartsWith("=== ← XÁC THỰC SỐ ĐIỆN THOẠI", Screen);
        }
    }
}
