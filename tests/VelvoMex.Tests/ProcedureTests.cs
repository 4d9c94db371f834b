/*
 * Tests the procedure guides: the list grouped by field, keyword filtering, and downloading a
 * procedure's forms in the foreground, in the background and as pictures. It also tests the
 * attachment viewer reached from a report push. Opened turns the "[open document] path" line the
 * phone prints into that path, and ServerFile reads the server's copy of a template. Together they
 * let downloads be compared byte for byte.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Handset;
using Xunit;

namespace VelvoMex.Tests
{
    public class ProcedureTests : AppTest
    {
        // Runs act and returns the path of the document the phone says it opens.
        static string Opened(Action act)
        {
            var said = Printed(act);
            var m = Regex.Match(said, @"\[open document\] (.+)");
            // On failure the message carries everything that was printed, showing what happened
            // instead.
            Assert.True(m.Success, "nothing opened:\n" + said);
            return m.Groups[1].Value.Trim();
        }

        // A list row's inner tap (the row's own tap only clears its selection).
        string Open(string text) => Screen = Phone.Tap(Phone.Find(text) + 1);

        /// <summary>
        /// Store.Full resolves the relative path under the server's WebSite folder, giving the
        /// bytes a download must match.
        /// </summary>
        static byte[] ServerFile(string rel) => File.ReadAllBytes(Store.Full("WebSite/" + rel));

        [Fact]
        public void AFormIsDownloadedAndTheSnackbarOpensIt()
        {
            Tap("Thủ tục");
            Open("Cấp giấy phép sửa chữa");
            Assert.Contains("Thời hạn giải quyết: 15 ngày", Screen);
            Tap("Tài liệu");
            Assert.Contains("Đơn đề nghị cấp giấy phép sửa chữa", Screen);
            // ⭳ starts the download; the "(Mở)" open link appearing afterwards marks it as
            // finished.
            Tap("⭳");
            Assert.Contains("(Mở)", Screen);
            var path = Opened(() => Tap("snackbar: Tải thành công: DonDeNghi.doc"));
            Assert.Equal(ServerFile("Templates/DonDeNghi.doc"), File.ReadAllBytes(path));
            Assert.DoesNotContain("snackbar", Screen);
            // Opening again through (Mở) must reach the same local file as the snackbar did.
            Assert.Equal(path, Opened(() => Tap("(Mở)")));
        }

        [Fact]
        public void TheKeywordFiltersAndTheProceduresAreGroupedByFieldInOrder()
        {
            Tap("Thủ tục");
            // (?s) lets .* cross line breaks, so the pattern fixes the order of both headings and
            // of the procedures under them.
            Assert.Matches("(?s)— XÂY DỰNG —.*Cấp giấy phép sửa chữa.*Đăng ký đo vẽ.*— HỘ TỊCH —.*Đăng ký khai sinh", Screen);
            Assert.DoesNotContain("Đăng ký thường trú", Screen);
            Screen = Phone.Type("Nhập thủ tục", "khai sinh");
            Assert.Matches("(?s)— HỘ TỊCH —.*Đăng ký khai sinh", Screen);
            Assert.DoesNotContain("XÂY DỰNG", Screen);
            // After the first keyword the search entry is found by its current text, khai sinh,
            // rather than by its placeholder.
            Screen = Phone.Type("khai sinh", "không có thủ tục này");
            Assert.Contains("Không tìm thấy kết quả", Screen);
            Assert.DoesNotContain("HỘ TỊCH", Screen);
        }

        [Fact]
        public void TheHubListsPoliceProceduresAndAPictureFormOpensInTheViewer()
        {
            Tap("An ninh");
            Tap("HƯỚNG DẪN THỦ TỤC");
            Assert.Matches("(?s)— AN NINH TRẬT TỰ —.*Đăng ký thường trú.*Cấp thẻ căn cước", Screen);
            Assert.DoesNotContain("XÂY DỰNG", Screen);
            Open("Cấp thẻ căn cước");
            Tap("Tài liệu");
            Tap("⭳");
            // A picture form opens in the attachment viewer instead of going through the document
            // opener.
            Assert.StartsWith("=== ← Đính kèm 1/1", Screen);
            Assert.Contains("AnhChanDung_mau.jpg", Screen);
            Screen = Phone.Back();
            Assert.Contains("Ảnh chân dung mẫu", Screen);
        }

        [Fact]
        public void ADownloadFinishedInTheBackgroundNotifiesAndTheNotificationOpensTheFile()
        {
            Tap("An ninh");
            Tap("HƯỚNG DẪN THỦ TỤC");
            Open("Đăng ký thường trú");
            Tap("Tài liệu");
            Phone.Run(() => Xamarin.Forms.Application.Current.SendSleep());
            // Resume is sent in finally so the app is not left asleep when the tap fails. A
            // download finishing while the app is asleep must give a notification rather than a
            // snackbar.
            try { Tap("⭳"); } finally { Phone.Run(() => Xamarin.Forms.Application.Current.SendResume()); }
            Assert.DoesNotContain("snackbar", Screen);
            var path = Opened(() => Tap("notification: Tải thành công: CT01.doc"));
            Assert.Equal(ServerFile("Templates/CT01.doc"), File.ReadAllBytes(path));
        }

        [Fact]
        public void TheViewerShowsAReportsAttachmentsOneAtATimeAndGoesBack()
        {
            // A push for report 40 opens its detail; tapping the sender then opens its three
            // attachments.
            Screen = Phone.Do("notify key=VPTT ID=40");
            Tap("Lý Văn Tư");
            Assert.StartsWith("=== ← Đính kèm 1/3", Screen);
            Assert.Contains("v40a.png", Screen);
            Screen = Phone.Do("swipe left");
            Assert.StartsWith("=== ← Đính kèm 2/3", Screen);
            // The play link is built from the VELVOMEX_SERVER environment variable plus the upload
            // path.
            Assert.Contains("(web " + Environment.GetEnvironmentVariable("VELVOMEX_SERVER") + "/App.Q5/WebSite/Upload/VPTT/v40.mp4)", Tap("icon_play_overlay"));
            Tap("Đóng");
            Assert.StartsWith("=== ← Đính kèm 2/3", Screen);
            Screen = Phone.Do("swipe left");
            Assert.StartsWith("=== ← Đính kèm 3/3", Screen);
            Assert.EndsWith("/Upload/VPTT/v40.pdf", Opened(() => Tap("Xem File")));
            Screen = Phone.Do("swipe right");
            Assert.StartsWith("=== ← Đính kèm 2/3", Screen);
            Tap("leftarrow");
            Assert.Contains("Chi Tiết Phản Ánh", Screen);
        }
    }
}
