/*
 * Covers the unit side of the app: registering a unit through the "Đăng ký đơn" tile, refusing a
 * certificate that is already registered, a unit's list of owners' requests with confirming and
 * dossier filing, and the menu of a phone that is not a unit. Register drives the whole form
 * through the phone, while Unit writes rows straight into the in-process server's store so a test
 * can start from a known list. Tests check both the printed screen and the store rows the server
 * keeps. The random phone, tag and certificate keep rows from different tests apart in the shared
 * store.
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
    public class DesignUnitTests : AppTest
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own values: a 10-character
        /// phone such as "0912345678", 6 hex characters of a Guid, and "CN" plus nine digits.
        /// </summary>
        readonly string phone = "09" + Random.Shared.Next(10000000, 99999999), tag = Guid.NewGuid().ToString("N").Substring(0, 6),
            cert = "CN" + Random.Shared.Next(100000000, 999999999);

        /// <summary>
        /// Parses the first capture group of the first match as an int, e.g. "\[(\d+)\]" on "Xác
        /// nhận [7]" gives 7; with no match the group is empty and int.Parse throws.
        /// </summary>
        int First(string pattern, string text) => int.Parse(Regex.Match(text, pattern).Groups[1].Value);
        /// <summary>
        /// Single throws unless exactly one screen line holds this owner's name, so each call also
        /// checks that the owner appears once.
        /// </summary>
        string Row(string name) => Screen.Split('\n').Single(l => l.Contains("Tên chủ hộ: " + name));

        // Logs in by the tile DKDVDV, accepts the terms, fills the form with a photo for each certificate and sends it.
        void Register()
        {
            // Goes through the same OTP login as AppTest.LogIn, but from the "Đăng ký đơn" tile.
            LogIn(phone, "Đăng ký đơn");
            Tap("Đăng ký");
            Phone.Type("Nhập số chứng nhận", cert); Phone.Type("Nhập tên công ty", "Đo vẽ " + tag); Phone.Type("Nhập số nhà", "15");
            Phone.Type("Chọn phường", "Phường 1"); Phone.Type("Chọn đường", "Trần Hưng Đạo"); Phone.Type("Nhập email", tag + "@example.com");
            foreach (var f in new[] { "kinh doanh", "năng lực" })
            {
                // The photo is queued before the document's button is tapped, so the camera has it
                // to hand back when "Chụp hình" is chosen.
                Phone.Do("photo " + Photo);
                // The pattern takes the first bracketed number after the document name with no '['
                // in between, e.g. "...kinh doanh · [12]" gives 12, the button of that document.
                Phone.Tap(First(Regex.Escape(f) + @"[^\[]*\[(\d+)\]", Phone.Show()));
                Tap("Chụp hình");
            }
            Tap("Gửi thông tin");
        }

        // A unit of this phone with two owners' requests, the second already confirmed; returns the first's id.
        long Unit()
        {
            // Taking the next id and adding the row happen under one lock on the store, so no
            // other code holding that lock can take the same id in between.
            lock (Store)
            {
                var id = Store.NextId("donViTK", "DonViThietKeID");
                Store.T("donViTK").Add(new JsonObject { ["DonViThietKeID"] = id, ["TenDonViThietKe"] = "Đo vẽ " + tag, ["UserName"] = phone, ["SoDT"] = phone });
                // Each owner gets its own random "08..." phone, which is used as its Imei, and a
                // token row "fcm-" plus that phone, so the server has a push target for it.
                long Req(string name, bool done)
                {
                    var owner = "08" + Random.Shared.Next(10000000, 99999999);
                    Store.T("tokens").Add(new JsonObject { ["Imei"] = owner, ["Token"] = "fcm-" + owner });
                    var r = Store.NextId("chuDauTuDVTK", "ChuDauTu_DVTKID");
                    Store.T("chuDauTuDVTK").Add(new JsonObject
                    {
                        ["ChuDauTu_DVTKID"] = r, ["DonViThietKeID"] = id, ["ChuDauTu"] = owner, ["TenChuDat"] = name, ["SoDT"] = owner, ["SoTo"] = "5", ["SoThua"] = "9",
                        ["DiaChiChuDat"] = "1 Nguyễn Trãi, Phường 1", ["MaLinhVuc"] = "XD", ["TenLinhVuc"] = "Xây dựng", ["MaThuTuc"] = "XD-01",
                        ["TenThuTuc"] = "Cấp giấy phép sửa chữa nhà ở riêng lẻ", ["CreateDate"] = J.Iso(DateTime.Now), ["IsXacNhanTuVan"] = done
                    });
                    return r;
                }
                // Only the first request is left unconfirmed; the test confirms it through the app
                // and then looks it up by this id.
                var first = Req("An " + tag, false);
                Req("Bảo " + tag, true);
                return first;
            }
        }

        [Fact]
        public void RegisterAsADesignUnitStoresTheUnitWithItsFilesAndGoesBackToTheRoot()
        {
            Register();
            Assert.Contains($"Đăng ký đơn vị đo vẽ \"Đo vẽ {tag}\" thành công.", Screen);
            Tap("Đóng");
            Assert.StartsWith("=== Khu Vực Mẫu", Screen);
            // The address is built from house number, street and ward, e.g. "15" + "Trần Hưng Đạo"
            // + "Phường 1" gives "15 Trần Hưng Đạo, Phường 1".
            var u = Store.T("donViTK").Single(d => d.S("SoDT") == phone);
            Assert.Equal(cert, u.S("SoCN_DKKD"));
            Assert.Equal("15 Trần Hưng Đạo, Phường 1", u.S("DiaChi"));
            Assert.All(new[] { "File_DKKD", "File_NLuc" }, k => Assert.StartsWith("/Upload/DK_BanVe", u.S(k)));
        }

        [Fact]
        public void ASecondRegistrationOfTheSameCertificateIsRefusedWithTheServersMessage()
        {
            // The seeded unit has a different phone ("0" + phone) but the same certificate, so
            // only the certificate can clash.
            lock (Store) Store.T("donViTK").Add(new JsonObject { ["DonViThietKeID"] = Store.NextId("donViTK", "DonViThietKeID"), ["UserName"] = "0" + phone, ["SoDT"] = "0" + phone, ["SoCN_DKKD"] = cert });
            Register();
            Assert.Contains($"Số giấy chứng nhận ĐKKD {cert} đã được đăng ký.", Screen);
            Tap("Thoát");
            // After the refusal "Thoát" leaves the phone on the registration form, and no row with
            // this phone was stored.
            Assert.StartsWith("=== ← ĐĂNG KÝ THÔNG TIN", Screen);
            Assert.DoesNotContain(Store.T("donViTK"), d => d.S("SoDT") == phone);
        }

        [Fact]
        public void AUnitConfirmsOnlyUnconfirmedRequestsAndFilesTheDossierForAnOwner()
        {
            var id = Unit();
            // The default "Lấy số" tile is used; the phone is a unit only because Unit seeded a
            // row whose SoDT is this phone.
            LogIn(phone);
            Phone.Do("menu");
            Tap("Danh sách Chủ đầu tư");
            // Only the request whose IsXacNhanTuVan is false offers the confirm action.
            Assert.Contains("Xác nhận tư vấn", Row("An " + tag));
            Assert.DoesNotContain("Xác nhận tư vấn", Row("Bảo " + tag));
            // Taps the number printed just before "(Xác nhận tư vấn)" in the first owner's row.
            Screen = Phone.Tap(First(@"\[(\d+)\] \(Xác nhận tư vấn\)", Row("An " + tag)));
            Assert.Contains("Gửi xác nhận thành công", Screen);
            Tap("Thoát");
            Assert.DoesNotContain("Xác nhận tư vấn", Row("An " + tag));
            Assert.True(Store.Find("chuDauTuDVTK", "ChuDauTu_DVTKID", id).B("IsXacNhanTuVan"));
            // Filing opens the dossier form with the owner's name already in the entry.
            Screen = Phone.Tap(First(@"\[(\d+)\] \(Nộp hồ sơ\)", Row("An " + tag)));
            Assert.StartsWith("=== ← ĐĂNG KÝ HỒ SƠ", Screen);
            Assert.Contains($"entry: An {tag}", Screen);
        }

        [Fact]
        public void TheOwnersListIsNotInTheMenuOfAPhoneThatIsNoUnit()
        {
            // No donViTK row carries this phone, so the menu lacks the owners' list but keeps the
            // shared items.
            LogIn(phone);
            Screen = Phone.Do("menu");
            Assert.Contains("Điều khoản sử dụng", Screen);
            Assert.DoesNotContain("Danh sách Chủ đầu tư", Screen);
        }
    }
}
