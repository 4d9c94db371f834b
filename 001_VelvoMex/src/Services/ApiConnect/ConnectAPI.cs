/*
 * Client for the app's backend: most public methods pack their arguments into a string dictionary
 * or into the URL path, send them through the shared HttpMethodCall instance to an endpoint under
 * Url_Api or another base address, and return the deserialized result. Many methods catch every
 * exception and return a sentinel such as null, -1 or false, while the notification, news,
 * public-security and many DVC methods let exceptions reach the caller. Home-screen module lists
 * are built either from the GetModule endpoint or from fixed entries, and each module's display
 * position and several module URLs are kept in Application.Current.Properties so later calls and
 * other screens read the same values. Push messages skip HttpMethodCall and go straight to the
 * Firebase endpoint through a short-lived HttpClient. File uploads choose between two upload
 * addresses.
 */
using VelvoMex.Commons.Settings;
using VelvoMex.Commons;
using VelvoMex.Enums;
using VelvoMex.Models;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using VelvoMex.Models.VPTT;
using System.Collections.ObjectModel;

namespace VelvoMex.Services.ApiConnect
{
    /// <summary>
    /// Instance fields hold district codes and base addresses that are read when URLs are built.
    /// Url_DB, Url_Api and AccessToken are static, so every instance shares them, while each
    /// instance owns its own _httpMethod.
    /// </summary>
    public class ConnectAPI
    {
        /// <summary>
        /// Shared by every GET, POST and upload in this class; only sendFirebase creates its own
        /// HttpClient instead.
        /// </summary>
        HttpMethodCall _httpMethod { get; } = new HttpMethodCall();

        /// <summary>
        /// Read only by sendFirebase, which posts the serialized push payload to this address.
        /// </summary>
        string Url_Firebase = ServerAddress.Of("https://fcm.googleapis.com/fcm/send");
        /// <summary>
        /// Base for TraCuuHoSo, which appends MaQuanHuyen and a search path to it, so this value
        /// must end with a slash.
        /// </summary>
        string Url_TraCuuHS = ServerAddress.Of("https://dichvucong.hochiminhcity.gov.vn/icloudgate/version4/restapi/onegate/");

        /// <summary>
        /// UploadFile sends to _urlUploadFile when isFile is true and to _urlUploadImg otherwise.
        /// </summary>
        string _urlUploadFile = ServerAddress.Of("http://demo.example:9998/App.Q5/WebSite/Support/receiTypeFileFromApp");
        string _urlUploadImg = ServerAddress.Of("http://demo.example:9998/App.Q5/WebSite/upload.ashx");
        public string Url_Web = ServerAddress.Of("http://demo.example:9998/App.Q5/WebSite");
        /// <summary>
        /// Base for TraCuuHoSo_Donvi, which appends its own path starting with a slash.
        /// </summary>
        string Url_TraCuuHS_DV = ServerAddress.Of("http://203.0.113.10/vi-dashboard-api-1.0");

        public string androidKeyAppCenter = "YOUR_ANDROID_APPCENTER_SECRET";
        public string iosKeyAppCenter = "YOUR_IOS_APPCENTER_SECRET";

        /// <summary>
        /// Used only by sendFirebase to build the Authorization header of the push request.
        /// </summary>
        string keyApi = "YOUR_FIREBASE_SERVER_KEY";
        public string senderID = "YOUR_FIREBASE_SENDER_ID";

        /// <summary>
        /// Appended to the URL_DGHLCQ module address in both GetModuleShow and GetUrlModule, and
        /// inserted into the TraCuuHoSo path, so changing it changes all three.
        /// </summary>
        public string MaQuanHuyen = "18.98.H29";
        public string TenQuan = "Example District, Example City";
        public string TenQHGetHoSo = "Example District";
        public bool IsDangNhap;
        public string MaDVDGHL = "";
        /// <summary>
        /// Appended to the URL_DGCB module address in GetModuleShow.
        /// </summary>
        public string QuanID = "774";
        public string Url_DanhGiaHS = "https://danhgiahailong.hochiminhcity.gov.vn/danhgia/index?MaDonVi=";
        public string Url_DanhGiaCB = "https://danhgiahailong.hochiminhcity.gov.vn/DanhGiaKiosk/Home/DanhSachCanBo/";
        /// <summary>
        /// Also used in GetSlideImage, where it is put in front of each image path the server
        /// returns.
        /// </summary>
        public static readonly string Url_DB = ServerAddress.Of("http://demo.example:9998/App.Q5/ServiceAPI");
        /// <summary>
        /// Static fields initialize in text order, so Url_DB must stay above this line; if the two
        /// were swapped, Url_Api would be built from null and become just "/api/".
        /// </summary>
        static readonly string Url_Api = Url_DB + "/api/";

        public static string AccessToken = string.Empty;

        #region Module
        /// <summary>
        /// Builds the home-screen module list from the GetModule endpoint, gives each entry an
        /// icon, color, route and stored position, sorts by that position, and caches the sorted
        /// list as JSON under "LocalModule". On any exception it reports to App Center and returns
        /// null, so callers must check for null.
        /// </summary>
        public async Task<List<ArrayModulePage>> GetModuleShow()
        {
            try
            {
                List<ArrayModulePage> ListModule = new List<ArrayModulePage>();
                // A new AppSettings is read here so the login-dependent routes below reflect the
                // current login state.
                IAppSettings _appSetting = new AppSettings();
                string url = string.Format(Url_Api + "GetModule/");
                var listResult = await _httpMethod.GetMethod<List<GetModuleUrl>>(url);
                // A null result makes the lifted comparison false, so the loop is skipped and an
                // empty list is sorted, cached and returned, replacing any earlier "LocalModule"
                // value.
                if(listResult?.Count > 0)
                {
                    for (int i = 0; i < listResult?.Count; i++)
                    {
                        // A module's position is stored only the first time its code is seen, so
                        // it keeps that index on later calls. Example: a first response [A, B, C]
                        // stores A=0, B=1, C=2; a later response [C, A] still yields A before C,
                        // and a new code D arriving at index 0 gets 0 and ties with A.
                        if (!Application.Current.Properties.ContainsKey(listResult[i].MaModule))
                            Application.Current.Properties.Add(listResult[i].MaModule, i);

                        // ViTri is read back from Properties and unboxed with an int cast, which
                        // throws InvalidCastException if the stored object is not a boxed int; the
                        // catch then returns null for the whole list.
                        ArrayModulePage model = new ArrayModulePage
                        {
                            ID = listResult[i].MaModule,
                            Image = ImageModule(listResult[i].MaModule),
                            Title = listResult[i].TenModule,
                            ModuleColor = ColorModule(listResult[i].MaModule),
                            ViTri = (int)Application.Current.Properties[listResult[i].MaModule]
                        };

                        // Three codes get routes that depend on login, two get a district code
                        // appended to the server URL, and every other code uses the server URL
                        // unchanged.
                        switch (listResult[i].MaModule)
                        {
                            case "DVCBC":
                                // Logged-in users go straight to the feature page; others go to
                                // the phone-number page, and the IsNopHS query value tells that
                                // page which flow started it.
                                model.UrlPage = _appSetting.IsLogin ? "/DKHS_TabMain" : "/SoDienThoai?IsNopHS=1";
                                break;
                            case "DKDVDV":
                                model.UrlPage = _appSetting.IsLogin ? "/DieuKhoanDangKy" : "/SoDienThoai?IsNopHS=2";
                                break;
                            case "LSGDHS":
                                // The stored phone number is placed in the query string only when
                                // the user is logged in; otherwise the phone-number page is opened
                                // with no parameter.
                                model.UrlPage = _appSetting.IsLogin ? string.Format("/ButSo?SoDT={0}", _appSetting.SoDienThoai) : "/SoDienThoai";
                                break;
                            case "URL_DGCB":
                                // Plain concatenation with no separator, so the server's UrlModule
                                // must already end where the district value should start.
                                model.UrlPage = listResult[i].UrlModule + QuanID;
                                break;
                            case "URL_DGHLCQ":
                                model.UrlPage = listResult[i].UrlModule + MaQuanHuyen;
                                break;
                            default:
                                model.UrlPage = listResult[i].UrlModule;
                                break;
                        }

                        ListModule.Add(model);
                    }
                }
                //Sắp xếp
                var resultList = ListModule.OrderBy(x => x.ViTri).ToList();
                // The list was just ordered by ViTri with LINQ OrderBy, which is stable, so tied
                // positions keep the server's order. Dictionary Add throws on an existing key, so
                // the value is added the first time and overwritten afterwards.
                if (!Application.Current.Properties.ContainsKey("LocalModule"))
                    Application.Current.Properties.Add("LocalModule", JsonConvert.SerializeObject(resultList));
                else
                    Application.Current.Properties["LocalModule"] = JsonConvert.SerializeObject(resultList);

                return resultList;
            }
            catch (Exception ex)
            {
                // Reports the handled exception to App Center Crashes before the method gives up.
                Crashes.TrackError(ex);
                // Pauses an attached debugger at the failure point during development.
                System.Diagnostics.Debugger.Break();
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Fills the Properties entries for seven module URL codes from the GetModule endpoint so
        /// other screens can read them by key. Being async void, its callers cannot await it and do
        /// not know when the values have arrived.
        /// </summary>
        public async void GetUrlModule()
        {
            try
            {
                // Each key is seeded with an empty string first, so a screen that reads one of
                // these keys before the request ends, or when the server omits the code, gets ""
                // instead of a missing-key exception.
                if (!Application.Current.Properties.ContainsKey("URL_DGHLCQ"))
                    Application.Current.Properties.Add("URL_DGHLCQ", "");
                if (!Application.Current.Properties.ContainsKey("URL_DGHLCA"))
                    Application.Current.Properties.Add("URL_DGHLCA", "");
                if (!Application.Current.Properties.ContainsKey("URL_DGHLCP"))
                    Application.Current.Properties.Add("URL_DGHLCP", "");
                if (!Application.Current.Properties.ContainsKey("URL_DGKHLCP"))
                    Application.Current.Properties.Add("URL_DGKHLCP", "");
                if (!Application.Current.Properties.ContainsKey("URL_TCQH"))
                    Application.Current.Properties.Add("URL_TCQH", "");
                if (!Application.Current.Properties.ContainsKey("URL_TTSK"))
                    Application.Current.Properties.Add("URL_TTSK", "");
                if (!Application.Current.Properties.ContainsKey("URL_DGCBTK"))
                    Application.Current.Properties.Add("URL_DGCBTK", "");

                // Same endpoint as GetModuleShow; only the URL field of the matching codes is used
                // here.
                string url = string.Format(Url_Api + "GetModule/");
                var listResult = await _httpMethod.GetMethod<List<GetModuleUrl>>(url);
                if (listResult?.Count > 0)
                {
                    for (int i = 0; i < listResult?.Count; i++)
                    {
                        // Codes outside these seven are ignored, and a code that appears twice
                        // leaves the value of its last occurrence.
                        switch (listResult[i].MaModule)
                        {
                            case "URL_DGHLCQ":
                                // Gets the same district suffix that GetModuleShow appends to this
                                // code's route.
                                Application.Current.Properties["URL_DGHLCQ"] = listResult[i].UrlModule + MaQuanHuyen;
                                break;
                            case "URL_DGHLCA":
                                Application.Current.Properties["URL_DGHLCA"] = listResult[i].UrlModule;
                                break;
                            case "URL_DGHLCP":
                                Application.Current.Properties["URL_DGHLCP"] = listResult[i].UrlModule;
                                break;
                            case "URL_DGKHLCP":
                                Application.Current.Properties["URL_DGKHLCP"] = listResult[i].UrlModule;
                                break;
                            case "URL_TCQH":
                                Application.Current.Properties["URL_TCQH"] = listResult[i].UrlModule;
                                break;
                            case "URL_TTSK":
                                Application.Current.Properties["URL_TTSK"] = listResult[i].UrlModule;
                                break;
                            case "URL_DGCBTK":
                                Application.Current.Properties["URL_DGCBTK"] = listResult[i].UrlModule;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported and swallowed, and the seeded empty strings stay in place.
                Crashes.TrackError(ex);
                System.Diagnostics.Debugger.Break();
            }
        }

        /// <summary>
        /// Maps a module code to a bundled image file name; codes are matched exactly, including
        /// case.
        /// </summary>
        private string ImageModule(string maModule)
        {
            switch (maModule)
            {
                case "URL_TTSK":
                    return "ModuleTinTuc.png";
                case "URL_TCQH":
                    return "ModuleTraCuuQH.png";
                case "URL_VBPL":
                    return "img_PhuongAnSX_white.png";
                case "URL_DGCBTK":
                    return "ModuleDanhGia.png";
                case "URL_DGHLCQ":
                    return "ModuleDanhGiaHoSo.png";
                case "URL_DGCB":
                    return "ModuleDanhGia.png";
                case "URL_DGHLCA":
                    return "ModuleDanhGiaHoSo.png";
                case "URL_DGHLCP":
                    return "ModuleDanhGiaHoSo.png";
                case "URL_DGKHLCP":
                    return "ModuleDanhGiaHoSo.png";
                case "URL_TCTTHS":
                    return "ModuleTraCuuHS.png";
                case "DVC":
                    return "img_NopHSQM_white.png";
                case "PADT":
                    return "ModulePhanAnh.png";
                case "TCHS":
                    return "ModuleTraCuuHS.png";
                case "LSGDHS":
                    return "ModuleBatSoGiaoDich.png";
                case "DVCBC":
                    return "img_NopHSQM_white.png";
                case "DKDVDV":
                    return "img_TuVanTKDoVe_white.png";
                case "TTHC":
                    return "ThuTucHanhChinh.png";
                case "DKSC":
                    return "repairing.png";
                case "TCHSDV":
                    return "ModuleTraCuuHS.png";
                case "ANTT":
                    return "policeman.png";
                case "YKCT":
                    return "teamwork.png";
                // Unknown codes get a generic help icon, so a new server module still shows up
                // without an image of its own.
                default:
                    return "icon_help_white.png";
            }
        }

        /// <summary>
        /// Maps a module code to a hex color string; ArrayModulePage stores the string, whereas the
        /// older list below converts with Color.FromHex.
        /// </summary>
        private string ColorModule(string maModule)
        {
            switch (maModule)
            {
                case "URL_TTSK":
                    return "#4150b7";
                case "URL_TCQH":
                    return "#268e1c";
                case "URL_VBPL":
                    return "#00AE79";
                case "URL_DGCBTK":
                    return "#159989";
                case "URL_DGHLCQ":
                    return "#5352ed";
                case "URL_DGCB":
                    return "#159989";
                case "PADT":
                    return "#d32f2e";
                case "TCHS":
                    return "#1AB2FF";
                case "LSGDHS":
                    return "#dc7532";
                case "DVCBC":
                    return "#2B6679";
                case "DKDVDV":
                    return "#97A400";
                case "TTHC":
                    return "#9933FF";
                case "DKSC":
                    return "#00AE79";
                case "TCHSDV":
                    return "#80a9ff";
                case "DVC":
                    return "#4A235A";
                case "URL_DGHLCA":
                    return "#b88b83";
                case "URL_DGHLCP":
                    return "#D98880";
                case "URL_DGKHLCP":
                    return "#E59866";
                case "URL_TCTTHS":
                    return "#D4AC0D";
                case "ANTT":
                    return "#ABD16A";
                case "YKCT":
                    return "#db405a";
                // Unknown codes share the color also used for URL_VBPL and DKSC.
                default:
                    return "#00AE79";
            }
        }

        #region SlideImage
        /// <summary>
        /// Fetches the slider image paths and turns each into an absolute address by putting Url_DB
        /// in front of it. Returns null when the server gives null or the call throws.
        /// </summary>
        public async Task<List<string>> GetSlideImage()
        {
            try
            {
                string url = string.Format(Url_Api + "GetImageSlide");

                var result = await _httpMethod.GetMethod<List<string>>(url);
                if (result != null)
                {
                    for (int i = 0; i < result.Count; i++)
                    {
                        // Rewritten in place with no separator added, so a server value like
                        // "/img/a.jpg" becomes Url_DB followed by "/img/a.jpg"; a value without a
                        // leading slash would run straight into the base path.
                        result[i] = Url_DB + result[i];
                    }

                    return result;
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                System.Diagnostics.Debugger.Break();
                return null;
            }

        }
        #endregion

        #region GuiGopY
        /// <summary>
        /// Posts the sender information and the content to GopYIns and returns the server's integer
        /// result.
        /// </summary>
        public async Task<int> GuiGopY(string ThongTinNguoiGui, string NoiDung)
        {
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("ThongTinNguoiGui", ThongTinNguoiGui);
                temp.Add("NoiDung", NoiDung);

                string url = Url_Api + "GopYIns";
                var result = await _httpMethod.PostMethod<int>(url, temp);
                return result;
            }
            catch (Exception)
            {
                // -1 marks a failed call, so callers can tell it apart from any non-negative count
                // or id the server sends back.
                return -1;
            }
        }
        #endregion

        #region GetModuleOld
        /// <summary>
        /// Builds a fixed four-entry module list without any network call, taking each entry's
        /// position from Properties and seeding those positions from ModuleType.ModuleTypeInt the
        /// first time.
        /// </summary>
        public Task<List<ArrayModulePage_Old>> GetModule()
        {
            try
            {
                IAppSettings _appSetting = new AppSettings();

                // Each position is written only when its key is absent, so a position saved
                // earlier keeps winning over the enum value.
                if (!Application.Current.Properties.ContainsKey("PADT"))
                    Application.Current.Properties.Add("PADT", (int)ModuleType.ModuleTypeInt.PAs);

                if (!Application.Current.Properties.ContainsKey("NHSQM"))
                    Application.Current.Properties.Add("NHSQM", (int)ModuleType.ModuleTypeInt.NHSQM);

                if (!Application.Current.Properties.ContainsKey("TTSK"))
                    Application.Current.Properties.Add("TTSK", (int)ModuleType.ModuleTypeInt.TTSK);

                if (!Application.Current.Properties.ContainsKey("TCQH"))
                    Application.Current.Properties.Add("TCQH", (int)ModuleType.ModuleTypeInt.TCQH);

                if (!Application.Current.Properties.ContainsKey("DGHS"))
                    Application.Current.Properties.Add("DGHS", (int)ModuleType.ModuleTypeInt.DGHS);

                if (!Application.Current.Properties.ContainsKey("TCHS"))
                    Application.Current.Properties.Add("TCHS", (int)ModuleType.ModuleTypeInt.TCHS);

                if (!Application.Current.Properties.ContainsKey("DGCB"))
                    Application.Current.Properties.Add("DGCB", (int)ModuleType.ModuleTypeInt.DGCB);

                if (!Application.Current.Properties.ContainsKey("LSGDHS"))
                    Application.Current.Properties.Add("LSGDHS", (int)ModuleType.ModuleTypeInt.LSGDHS);

                if (!Application.Current.Properties.ContainsKey("NHSQMBC"))
                    Application.Current.Properties.Add("NHSQMBC", (int)ModuleType.ModuleTypeInt.NHSQMBC);

                if (!Application.Current.Properties.ContainsKey("DKDVDV"))
                    Application.Current.Properties.Add("DKDVDV", (int)ModuleType.ModuleTypeInt.DKDVDV);

                if (!Application.Current.Properties.ContainsKey("TTHC"))
                    Application.Current.Properties.Add("TTHC", (int)ModuleType.ModuleTypeInt.TTHC);

                if (!Application.Current.Properties.ContainsKey("VBPL"))
                    Application.Current.Properties.Add("VBPL", (int)ModuleType.ModuleTypeInt.VBPL);

                // ViTri is stored as text here, taken with ToString from whatever object
                // Properties holds for the key.
                List<ArrayModulePage_Old> array = new List<ArrayModulePage_Old> {
                    new ArrayModulePage_Old { ID = "PADT",  Image = "ModulePhanAnh.png", Title = "Phản ánh",
                        ModuleColor = Color.FromHex("#d32f2e"), UrlPage = "/ViPhamHome", ViTri = Application.Current.Properties["PADT"].ToString() },
                    new ArrayModulePage_Old { ID = "TCQH", Image = "ModuleTraCuuQH.png", Title = "Tra cứu\nquy hoạch",
                        ModuleColor =  Color.FromHex("#268e1c"), UrlPage = "tcqh,Tra cứu quy hoạch", ViTri =Application.Current.Properties["TCQH"].ToString() },
                    new ArrayModulePage_Old { ID = "DGHS", Image = "ModuleDanhGiaHoSo.png", Title = "Đánh giá\nsự hài lòng",
                        ModuleColor= Color.FromHex("#5352ed"),  UrlPage = "dghs,Đánh giá sự hài lòng", ViTri = Application.Current.Properties["DGHS"].ToString() },
                    new ArrayModulePage_Old { ID = "TCHS", Image = "ModuleTraCuuHS.png", Title = "Tra cứu tình\ntrạng hồ sơ",
                        ModuleColor= Color.FromHex("#1AB2FF"), UrlPage = "/TraCuuHoSo", ViTri = Application.Current.Properties["TCHS"].ToString() }
                };

                // OrderBy compares the ViTri strings, so the order is textual: "10" sorts before
                // "2". The list is wrapped in a completed Task because nothing here awaits.
                return Task.FromResult(array.OrderBy(x => x.ViTri).ToList());
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                System.Diagnostics.Debugger.Break();
                return null;
            }
        }
        #endregion

        #region GetModuleTanKien
        /// <summary>
        /// Builds the two-entry module list for the TanKien variant, with positions seeded from
        /// ModuleType.ModuleTypeInt the first time and kept in Properties afterwards.
        /// </summary>
        public Task<List<ArrayModulePage_Old>> GetMuduleTanKien()
        {
            try
            {
                IAppSettings _appSetting = new AppSettings();

                List<ArrayModulePage_Old> array = new List<ArrayModulePage_Old>();

                if (!Application.Current.Properties.ContainsKey("DGHLTK"))
                    Application.Current.Properties.Add("DGHLTK", (int)ModuleType.ModuleTypeInt.DGHLTK);

                if (!Application.Current.Properties.ContainsKey("LSGDHSTK"))
                    Application.Current.Properties.Add("LSGDHSTK", (int)ModuleType.ModuleTypeInt.LSGDHSTK);

                // Logged-in users open the ButSo page for their saved phone number; others are
                // sent to the phone-number page first.
                string _urlTraCuuLSGDHS = _appSetting.IsLogin ? "/ButSo?SoDT=" + _appSetting.SoDienThoai : "/SoDienThoai";
                array.Add(new ArrayModulePage_Old { ID = "DGHLTK", Image = "ModuleDanhGiaHoSo.png", Title = "Đánh giá\ncán bộ",
                        ModuleColor = Color.FromHex("#5352ed"), UrlPage = "dgcbtk,Đánh giá cán bộ", ViTri = Application.Current.Properties["DGHLTK"].ToString() });
                array.Add(new ArrayModulePage_Old { ID = "LSGDHSTK", Image = "ModuleBatSoGiaoDich.png", Title = "Lấy số giao\ndịch hồ sơ",
                        ModuleColor = Color.FromHex("#dc7532"), UrlPage = _urlTraCuuLSGDHS, ViTri = Application.Current.Properties["LSGDHSTK"].ToString() });

                // Same textual sort on ViTri as in GetModule.
                return Task.FromResult(array.OrderBy(x => x.ViTri).ToList());
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                System.Diagnostics.Debugger.Break();
                return null;
            }
        }
        #endregion
        #region SuaChuaHienTrang
        /// <summary>
        /// Returns a new list of the three attachment slots for the repair registration form on
        /// each call. Each slot has matching numeric and text ids and an empty ListTapTin that the
        /// form fills with picked files.
        /// </summary>
        public List<FileDinhKen> DanhSachFileHTCT()
        {
            return new List<FileDinhKen>()
            {
                new FileDinhKen{ID=1,keyID="1",TenFile = "Chứng minh nhân dân, Căn cước công dân, Hộ chiếu", ListTapTin =  new List<Camera_FilePicker>()},
                new FileDinhKen{ID=2,keyID="2",TenFile = "Chụp hình hiện trạng căn nhà (các vị trí hư hỏng, mặt tiền, toàn cảnh...)", ListTapTin =  new List<Camera_FilePicker>()},
                new FileDinhKen{ID=3,keyID="3",TenFile = "Giấy chứng nhận quyền sử dụng đất và sở hữu nhà ở (hoặc giấy tờ mua bán, cho tặng liên quan đến căn nhà)", ListTapTin =  new List<Camera_FilePicker>()}
           };
        }

        /// <summary>
        /// GET for the CapCongTrinh list; null on any exception.
        /// </summary>
        public async Task<List<CapCongTrinhModel>> GetDMCapCongTrinh()
        {
            try
            {
                string url = Url_Api + "GetDMCapCongTrinh";
                var result = await _httpMethod.GetMethod<List<CapCongTrinhModel>>(url);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// GET for the LoaiCongTrinh list; null on any exception.
        /// </summary>
        public async Task<List<LoaiCongTrinhModel>> GetDMLoaiCongTrinh()
        {
            try
            {
                string url = Url_Api + "GetDMLoaiCongTrinh";
                var result = await _httpMethod.GetMethod<List<LoaiCongTrinhModel>>(url);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Flattens the registration into string form fields and posts them to
        /// ThongTinCongTrinh_Ins. A null ttct throws inside the try, so the method returns null as
        /// for a failed request.
        /// </summary>
        public async Task<List<ThongTinCongTrinh_TokenModel>> PostDangKySuaChua(ThongTinCongTrinhModel_Post ttct)
        {
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("TenNguoiGui", ttct.TenNguoiGui);
                temp.Add("SoCMND", ttct.socmnd);
                temp.Add("SdtNguoiGui", ttct.SdtNguoiGui);
                temp.Add("DiaChiNguoiGui", ttct.DiaChiNguoiGui);
                temp.Add("ImeiNguoiGui", ttct.ImeiNguoiGui);
                temp.Add("HienTrang", ttct.HienTrang);
                temp.Add("LoDatSo", ttct.LoDatSo);
                temp.Add("DienTich", ttct.DienTich);
                temp.Add("SoLoDat", ttct.SoLoDat);

                // Numeric ids are sent with ToString; string fields are passed as they are, null
                // included.
                temp.Add("DuongID", ttct.DuongID.ToString());
                temp.Add("TenDuong", ttct.TenDuong);
                temp.Add("PhuongXaID", ttct.PhuongXaID.ToString());
                temp.Add("TenPhuongXa", ttct.TenPhuongXa);

                temp.Add("NoiDungDeNghi", ttct.NoiDungDeNghi);
                temp.Add("TenLoaiCongTrinh", ttct.TenLoaiCongTrinh);
                temp.Add("TenCapCongTrinh", ttct.TenCapCongTrinh);

                // Numeric measurements are turned into text with the current culture's formatting.
                temp.Add("DienTichTang1", ttct.DienTichTang1.ToString());
                temp.Add("TongDienTichSan", ttct.TongDienTichSan.ToString());
                temp.Add("ChieuCao", ttct.ChieuCao.ToString());
                temp.Add("SoTan", ttct.SoTan.ToString());
                temp.Add("ThoiGianDuKien", ttct.ThoiGianDuKien.ToString());
                // FileHTCT is sent as one string; building it from the attachment slots is left to
                // the caller.
                temp.Add("FileHTCT", ttct.FileHTCT);
                temp.Add("DonViThiCong", ttct.DonViThiCong);

                string url = Url_Api + "ThongTinCongTrinh_Ins";
                var result = await _httpMethod.PostMethod<List<ThongTinCongTrinh_TokenModel>>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts only the record ID, land, address and file fields to UpdateThongTinCongTrinh, so
        /// other fields of the record are not sent by this update.
        /// </summary>
        public async Task<List<ThongTinCongTrinh_TokenModel>> UpdateTT_DKSC(ThongTinCongTrinhModel_Post ttct)
        {
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("ID", ttct.ID.ToString());
                temp.Add("LoDatSo", ttct.LoDatSo);
                temp.Add("DienTich", ttct.DienTich);
                temp.Add("DuongID", ttct.DuongID.ToString());
                temp.Add("TenDuong", ttct.TenDuong);
                temp.Add("PhuongXaID", ttct.PhuongXaID.ToString());
                temp.Add("TenPhuongXa", ttct.TenPhuongXa);
                temp.Add("FileHTCT", ttct.FileHTCT);


                string url = Url_Api + "UpdateThongTinCongTrinh";
                var result = await _httpMethod.PostMethod<List<ThongTinCongTrinh_TokenModel>>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts the device imei and the optional filters to ThongTinCongTrinh_GetAllByImei and
        /// returns the page of records, or null on any exception.
        /// </summary>
        public async Task<ObservableCollection<DMThongTinCongTrinhModel>> ThongTinCongTrinh_GetAllByImei(SearchAll_imei Model)
        {
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("imei", Model.imei);
                temp.Add("TinhTrangID", Model.TinhTrangID.ToString());
                // Each optional filter turns into a null value through ?., so the key is still
                // sent but has no value when the filter is unset.
                temp.Add("PhuongXaID", Model.PhuongXaID?.ToString());
                temp.Add("DuongID", Model.DuongID?.ToString());
                // The "/" in a custom .NET date format is replaced by the current culture's date
                // separator, so the text sent follows the device culture.
                temp.Add("TuNgay", Model.TuNgay?.ToString("yyyy/MM/dd"));
                temp.Add("DenNgay", Model.DenNgay?.ToString("yyyy/MM/dd"));
                temp.Add("PageNum", Model.PageNum?.ToString());
                temp.Add("PageSize", Model.PageSize?.ToString());
                temp.Add("Keyword", Model.Keyword);

                string url = Url_Api + "ThongTinCongTrinh_GetAllByImei";
                var result = await _httpMethod.PostMethod<ObservableCollection<DMThongTinCongTrinhModel>>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts the record id to ThongTinCongTrinh_Delete and returns the server's integer result.
        /// </summary>
        public async Task<int> ThongTinCongTrinh_Delete(long CongTrinhID)
        {
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("CongTrinhID", CongTrinhID.ToString());

                string url = Url_Api + "ThongTinCongTrinh_Delete";
                var result = await _httpMethod.PostMethod<int>(url, temp);
                return result;
            }
            catch (Exception)
            {
                // -1 marks a failed call, as in GuiGopY.
                return -1;
            }
        }

        /// <summary>
        /// Posts the id to ThongTinCongTrinh_DetailByCongTrinhID; null on any exception.
        /// </summary>
        public async Task<ThongTinCongTrinhDetailModel> ThongTinCongTrinh_DetailByCongTrinhID(string CongTrinhID)
        {
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("CongTrinhID", CongTrinhID);

                string url = Url_Api + "ThongTinCongTrinh_DetailByCongTrinhID";
                var result = await _httpMethod.PostMethod<ThongTinCongTrinhDetailModel>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region Phản ánh vi phạm
        /// <summary>
        /// GET for the LoaiPA list used by the report screens; null on any exception.
        /// </summary>
        public async Task<List<DMLoaiPA>> GetDMLoaiPA()
        {
            try
            {
                string url = Url_Api + "GetDMLoaiPA";
                var result = await _httpMethod.GetMethod<List<DMLoaiPA>>(url);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Sends a coordinate pair to SearchGeoAPI and returns the server's location result, or
        /// null if either argument is null or the call throws.
        /// </summary>
        public async Task<GeoLocationReciveClass> GetLocation(string x, string y)
        {
            try
            {
                var temp = new Dictionary<string, string>();

                // Replaces commas with dots so coordinates written in a comma-decimal culture are
                // sent with a dot, for example "10,5" becomes "10.5".
                temp.Add("X", x.Replace(",", "."));
                temp.Add("Y", y.Replace(",", "."));

                string url = Url_Api + "SearchGeoAPI";
                var result = await _httpMethod.PostMethod<GeoLocationReciveClass>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// The ward list is fetched by putting the unit code into the path; GetDM_Phuong calls the
        /// same endpoint but reads it into a different type.
        /// </summary>
        public async Task<ObservableCollection<ListPhuong>> GetPhuong(string maDonVi)
        {
            try
            {
                string url = Url_Api + "GetDMPhuong/" + maDonVi;
                var result = await _httpMethod.GetMethod<ObservableCollection<ListPhuong>>(url);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Street list for one ward code, put into the path unescaped; null on any exception.
        /// </summary>
        public async Task<ObservableCollection<ListDuong>> GetDuong(string maphuong)
        {
            try
            {
                string url = Url_Api + "GetDMDuong/" + maphuong;
                var result = await _httpMethod.GetMethod<ObservableCollection<ListDuong>>(url);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Violation-type list for the given report kind; null on any exception.
        /// </summary>
        public async Task<ObservableCollection<ListLoaiViPham>> GetLoaiViPham(string LoaiPA)
        {
            try
            {
                string url = Url_Api + "GetDMLoaiViPham/" + LoaiPA;
                var result = await _httpMethod.GetMethod<ObservableCollection<ListLoaiViPham>>(url);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Flattens a report into form fields and posts it to BaoCaoViPham; the three URL fields
        /// carry addresses of files uploaded earlier, such as the result of UploadFile(path).
        /// </summary>
        public async Task<ObservableCollection<SauKhiGuiBaoCao>> PostViPham(BaoCaoViPhamModel baocao)
        {
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("SoNha", baocao.SoNha);
                temp.Add("PhuongID", baocao.PhuongID.ToString());
                temp.Add("TenPhuong", baocao.TenPhuong);
                temp.Add("QuanID", baocao.QuanID.ToString());
                temp.Add("TenQuan", baocao.TenQuan);
                temp.Add("DuongID", baocao.DuongID.ToString());
                temp.Add("TenDuong", baocao.TenDuong);
                // Coordinates go out through ToString with the current culture, unlike
                // GetLocation, which swaps commas for dots.
                temp.Add("GPS_lat", baocao.GPS_lat.ToString());
                temp.Add("GPS_lng", baocao.GPS_lng.ToString());
                temp.Add("NoiDungPhanAnh", baocao.NoiDungPhanAnh);
                temp.Add("LoaiViPhamID", baocao.LoaiViPhamID);
                temp.Add("TenLoaiViPham", baocao.TenLoaiViPham);
                temp.Add("NguoiPhanAnh", baocao.NguoiPhanAnh);
                temp.Add("EmailNguoiPhanAnh", baocao.EmailNguoiPhanAnh);
                temp.Add("DienThoaiNguoiPhanAnh", baocao.DienThoaiNguoiPhanAnh);
                temp.Add("URL1", baocao.URL1);
                temp.Add("URL2", baocao.URL2);
                temp.Add("URL3", baocao.URL3);
                temp.Add("Imei", baocao.Imei);
                temp.Add("ViTriLocation", baocao.ViTriLocation);
                temp.Add("LoaiPA", baocao.LoaiPA);

                string url = Url_Api + "BaoCaoViPham";
                var result = await _httpMethod.PostMethod<ObservableCollection<SauKhiGuiBaoCao>>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Pages through the reports sent from one device, filtered by kind, type, ward, street and
        /// state; null on any exception.
        /// </summary>
        public async Task<ObservableCollection<ListTraCuuViPham>> DanhSachDaGui(string LoaiPA, string LoaiViPhamID, string Imei, string PhuongID, string DuongID, string TinhTrang, string PageIndex)
        {
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("LoaiPA", LoaiPA);
                temp.Add("LoaiViPhamID", LoaiViPhamID);
                temp.Add("Imei", Imei);
                temp.Add("PhuongID", PhuongID);
                temp.Add("DuongID", DuongID);
                temp.Add("TinhTrang", TinhTrang);
                temp.Add("PageIndex", PageIndex);
                // Page size is fixed at 10, so PageIndex counts in steps of ten records.
                temp.Add("PageSize", "10");

                string url = Url_Api + "TraCuuViPham";
                var result = await _httpMethod.PostMethod<ObservableCollection<ListTraCuuViPham>>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts the report id with the user name and imei and returns one report's detail, or null
        /// on failure.
        /// </summary>
        public async Task<ViPhamDetail> ChiTietViPham(string ViPhamID, string UserName, string imei)
        {
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("ViPhamID", ViPhamID);
                temp.Add("UserName", UserName);
                temp.Add("imei", imei);
                string url = Url_Api + "ViPhamDetail_VPTT";
                var result = await _httpMethod.PostMethod<ViPhamDetail>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Searches all reports by date range and the other filters, with the same fixed page size
        /// of 10.
        /// </summary>
        public async Task<ObservableCollection<ListTraCuuViPham>> DanhSachTraCuu(string LoaiPA, string TuNgay, string DenNgay, string LoaiViPhamID, string TinhTrang, string PhuongID, string DuongID, string PageIndex)
        {
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("LoaiPA", LoaiPA);
                temp.Add("TuNgay", TuNgay);
                temp.Add("DenNgay", DenNgay);
                temp.Add("LoaiViPhamID", LoaiViPhamID);
                temp.Add("PhuongID", PhuongID);
                temp.Add("DuongID", DuongID);
                temp.Add("TinhTrang", TinhTrang);
                temp.Add("PageIndex", PageIndex);
                temp.Add("PageSize", "10");

                string url = Url_Api + "TraCuuAll_VPTT";
                var result = await _httpMethod.PostMethod<ObservableCollection<ListTraCuuViPham>>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the list of responses attached to one report, or null on failure.
        /// </summary>
        public async Task<PhanAnhClass> ChiTietPhanAnh(string ViPhamID, string imei)
        {
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("ViPhamID", ViPhamID);
                temp.Add("imei", imei);

                string url = Url_Api + "ViPhamDetail_PhanAnhLst_VPTT";
                var result = await _httpMethod.PostMethod<PhanAnhClass>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Posts a response to a report; IsTraLoiPhanAnh is passed through as text and the result
        /// is null on failure.
        /// </summary>
        public async Task<PhanAnhSXL> PhanAnhIns(string ViPhamID, string NguoiPhanHoi, string NoiDung, string IsTraLoiPhanAnh, string PhuongID, string TenNguoiPhanAnh, string ThongTinLienLac)
        {
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("ViPhamID", ViPhamID);
                temp.Add("NguoiPhanHoi", NguoiPhanHoi);
                temp.Add("TenNguoiPhanAnh", TenNguoiPhanAnh);
                temp.Add("ThongTinLienLac", ThongTinLienLac);
                temp.Add("NoiDung", NoiDung);
                temp.Add("PhuongID", PhuongID);
                temp.Add("IsTraLoiPhanAnh", IsTraLoiPhanAnh);
                string url = Url_Api + "PhanAnhIns";
                var result = await _httpMethod.PostMethod<PhanAnhSXL>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Toggles a like on a report or record for one device; the two flags are sent as bool
        /// ToString text, "True" or "False".
        /// </summary>
        public async Task<ViPham_Like_Result> ViPham_Like_UnLike(string ViPhamID, string Imei, bool isLike, bool isHoSo)
        {
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("ViPhamID", ViPhamID);
                temp.Add("Imei", Imei);
                temp.Add("IsLike", isLike.ToString());
                temp.Add("IsHoSo", isHoSo.ToString());
                string url = Url_Api + "ViPham_Like_UnLike";
                var result = await _httpMethod.PostMethod<ViPham_Like_Result>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Shorter overload that always sends IsHoSo as False.
        /// </summary>
        public Task<ViPham_Like_Result> ViPham_Like_UnLike(string ViPhamID, string Imei, bool isLike) => ViPham_Like_UnLike(ViPhamID, Imei, isLike, false);

        /// <summary>
        /// Returns the like count and whether this device has liked the item; this endpoint path
        /// ends with a slash, unlike most others here.
        /// </summary>
        public async Task<ViPham_Like_Result> ViPham_GetSoLuotLike_CheckLike(string ViPhamID, string Imei)
        {
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("ViPhamID", ViPhamID);
                temp.Add("Imei", Imei);
                string url = Url_Api + "ViPham_GetSoLuotLike_CheckLike/";
                var result = await _httpMethod.PostMethod<ViPham_Like_Result>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        //Update hài lòng
        public async Task<int> ViPham_Update_HaiLong(string ViPhamID)
        {
            // Posts the report id to ViPhamUpDateHaiLong and returns the server's integer result,
            // or -1 on failure.
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("ViPhamID", ViPhamID);

                string url = Url_Api + "ViPhamUpDateHaiLong";
                var result = await _httpMethod.PostMethod<int>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        //Xóa vi phạm
        public async Task<int> XoaViPham(string ViPhamID)
        {
            try
            {
                // The delete is a GET with the id in the path; -1 is returned when the call
                // throws.
                string url = Url_Api + "ViPhamXoa/" + ViPhamID;
                var result = await _httpMethod.GetMethod<int>(url);
                return result;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        #endregion

        #region Notification 24/9/2020
        //lấy loại thông báo
        public async Task<List<Notification_LoaiThongBao>> Notification_LoaiThongBao_GetList()
        {
            // No try/catch here or in the next method, so network or parse errors reach the
            // caller.
            string url = Url_Api + "Notification_LoaiThongBao_GetList";
            return await _httpMethod.GetMethod<List<Notification_LoaiThongBao>>(url);
        }
        //lấy nội dung thông báo
        public async Task<List<Notification_NoiDung>> Notification_NoiDung_GetList()
        {
            // GET for the notification content list; errors propagate as in the method above.
            string url = Url_Api + "Notification_NoiDung_GetList";
            return await _httpMethod.GetMethod<List<Notification_NoiDung>>(url);
        }
        #endregion

        #region Tin tức 24/9/2020
        //Danh sách tin tức của công an
        public async Task<List<TinTucCongAn_Lst_Result>> DanhSachTinTuc(string ID, string LoaiTinTuc, string NoiDung, string PageNum, string PageSize)
        {
            // Posts the news filters and paging values as text; PageNum and PageSize come from the
            // caller, unlike the fixed 10 used elsewhere. Errors propagate.
            var temp = new Dictionary<string, string>();

            temp.Add("ID", ID);
            temp.Add("LoaiTinTuc", LoaiTinTuc);
            temp.Add("NoiDung", NoiDung);
            temp.Add("PageNum", PageNum);
            temp.Add("PageSize", PageSize);

            string url = Url_Api + "DanhSachTinTucCongAn";
            return await _httpMethod.PostMethod<List<TinTucCongAn_Lst_Result>>(url, temp);
        }
        #endregion

        #region AnNinhTratTu 25/9/2020
        //Màn hình an ninh trật tự
        public async Task<AnNinhTratTuMain> CongAnView(string Imei)
        {
            // GET with no body; the result object holds the data for every module on the screen.
            // Errors propagate.
            string url = Url_Api + "AnNinhTratTu_AllModule";
            return await _httpMethod.GetMethod<AnNinhTratTuMain>(url);
        }

        //Danh sách truy nã tội phạm
        public async Task<List<TruyNaToiPham_Lst_Result>> DanhSachTruyNa(string NoiDung, string PageIndex)
        {
            var temp = new Dictionary<string, string>();

            temp.Add("NoiDung", NoiDung);
            temp.Add("PageIndex", PageIndex);
            // Page size fixed at 10; PageIndex comes from the caller.
            temp.Add("PageSize", "10");

            string url = Url_Api + "DanhSachTruyNa";
            return await _httpMethod.PostMethod<List<TruyNaToiPham_Lst_Result>>(url, temp);
        }

        //Báo tin
        public async Task<List<DaBaoTinCA>> BaoTinPost(BaoTin_Model obj)
        {
            // Posts the report together with the device and SIM fields to BaoTinCongAn; errors
            // propagate to the caller.
            var temp = new Dictionary<string, string>();

            temp.Add("CongAnID", obj.CongAnID);
            temp.Add("HoTenNguoiBaoCao", obj.HoTenNguoiBaoCao);
            temp.Add("SoDienThoaiNguoiBaoCao", obj.SoDienThoaiNguoiBaoCao);
            temp.Add("NoiDung", obj.NoiDung);
            temp.Add("TrangThai", obj.TrangThai);
            temp.Add("Imei", obj.Imei);
            temp.Add("SoDTNgam", obj.SoDTNgam);
            temp.Add("CarrierName", obj.CarrierName);
            temp.Add("SimSerialNumber", obj.SimSerialNumber);

            string url = Url_Api + "BaoTinCongAn";
            return await _httpMethod.PostMethod<List<DaBaoTinCA>>(url, temp);
        }
        #endregion

        #region
        //Danh sách tin tức thuộc các đơn vị khác
        public async Task<List<TinTucCongAn_Lst_Result>> DanhSachTinTuc_SuKien(string ID, string DonViThucHienID, string NoiDung, string PageNum, string PageSize)
        {
            // Same shape as DanhSachTinTuc, but filters by DonViThucHienID and uses the
            // DanhSachTinTucZentaVan endpoint.
            var temp = new Dictionary<string, string>();

            temp.Add("ID", ID);
            temp.Add("DonViThucHienID", DonViThucHienID);
            temp.Add("NoiDung", NoiDung);
            temp.Add("PageNum", PageNum);
            temp.Add("PageSize", PageSize);

            string url = Url_Api + "DanhSachTinTucZentaVan";
            return await _httpMethod.PostMethod<List<TinTucCongAn_Lst_Result>>(url, temp);
        }
        //Kiểm tra đã like hay chưa
        public async Task<Like_model> CheckLike(string ID, string Imei, bool IsCA)
        {
            var temp = new Dictionary<string, string>();

            temp.Add("ID", ID);
            temp.Add("Imei", Imei);

            // IsCA picks between the TinTucCongAn and TinTucZentaVan endpoint families; Like and
            // UnLike below use the same switch.
            string url = (IsCA) ? Url_Api + "TinTucCongAn_CheckLike" : Url_Api + "TinTucZentaVan_CheckLike";
            return await _httpMethod.PostMethod<Like_model>(url, temp);
        }

        //Like
        public async Task<Like_model> Like(string ID, string Imei, bool IsCA)
        {
            var temp = new Dictionary<string, string>();

            temp.Add("ID", ID);
            temp.Add("Imei", Imei);

            // Adds a like for this device on the chosen family's item.
            string url = (IsCA) ? Url_Api + "TinTucCongAn_Like" : Url_Api + "TinTucZentaVan_Like";
            return await _httpMethod.PostMethod<Like_model>(url, temp);
        }

        //Unlike
        public async Task<Like_model> UnLike(string ID, string Imei, bool IsCA)
        {
            var temp = new Dictionary<string, string>();

            temp.Add("ID", ID);
            temp.Add("Imei", Imei);

            // Removes this device's like on the chosen family's item.
            string url = (IsCA) ? Url_Api + "TinTucCongAn_UnLike" : Url_Api + "TinTucZentaVan_UnLike";
            return await _httpMethod.PostMethod<Like_model>(url, temp);
        }

        //Like_UnLike
        public async Task<TinTuc_Like_Result> TinTuc_Like_UnLike(string ID, string Imei, bool isLike, bool isTinTucCA)
        {
            var temp = new Dictionary<string, string>();

            temp.Add("ID", ID);
            temp.Add("Imei", Imei);
            // The toggle direction is sent as "True" or "False" through bool ToString.
            temp.Add("IsLike", isLike.ToString());

            // Both paths end with a slash, as the server routes are written here.
            string url = (isTinTucCA) ? Url_Api + "TinTucCongAn_Like_UnLike/" : Url_Api + "TinTucZentaVan_Like_UnLike/";
            var result = await _httpMethod.PostMethod<TinTuc_Like_Result>(url, temp);
            return result;
        }

        //GetSoLuot_CheckLike
        public async Task<TinTuc_GetSoLuot_CheckLike_Result> TinTuc_GetSoLuotLike_CheckLike(string ID, string Imei, bool isTinTucCA)
        {
            var temp = new Dictionary<string, string>();

            temp.Add("ID", ID);
            temp.Add("Imei", Imei);
            // Returns the like count and this device's like state for one news item of the chosen
            // family.
            string url = (isTinTucCA) ? Url_Api + "TinTucCongAn_GetSoLuotLike_CheckLike/" : Url_Api + "TinTucZentaVan_GetSoLuotLike_CheckLike/";
            var result = await _httpMethod.PostMethod<TinTuc_GetSoLuot_CheckLike_Result>(url, temp);
            return result;
        }

        //Danh mục
        public async Task<List<FilterTinTuc>> DsDanhMuc_TinTuc()
        {
            // GET for the news category list used as filters; errors propagate.
            string url = Url_Api + "DanhSachDanhMuc";
            return await _httpMethod.GetMethod<List<FilterTinTuc>>(url);
        }

        public async Task<TinTucCongAn_Lst_Result> ChiTietTinTucZentaVan(long id)
        {
            // The numeric id is put into the path to fetch one news item; errors propagate.
            string url = Url_Api + "TinTucZentaVan_GetByID/" + id.ToString();
            return await _httpMethod.GetMethod<TinTucCongAn_Lst_Result>(url);
        }
        #endregion 

        #region Ý kiến cử tri
        //Danh sách lĩnh vực
        public async Task<List<DSLinhVuc>> GetDanhSachLinhVuc()
        {
            // GET for the field list; null on any exception.
            try
            {
                string url = Url_Api + "GetLinhVucAll";
                return await _httpMethod.GetMethod<List<DSLinhVuc>>(url);
            }
            catch (Exception)
            {
                return null;
            }
        }

        //Chi tiết tin nóng cử tri
        public async Task<App_YKCC_ChiTiet_Result> Get_ChiTietCuTri(string tinNongID)
        {
            try
            {
                // The id is put into the path unescaped; null on any exception.
                string url = Url_Api + "App_YKienCuTri_ChiTiet/" + tinNongID;
                return await _httpMethod.GetMethod<App_YKCC_ChiTiet_Result>(url);
            }
            catch (Exception)
            {
                return null;
            }
        }

        //Danh sách ý kiến 
        public async Task<List<Item_DanhSachYKienCuTri>> GetDanhSachYKienCuTri(string imei, string PageNum, string PageSize)
        {
            // Posts the device imei and paging values; the endpoint path ends with a slash.
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("imei", imei);
                temp.Add("PageNum", PageNum);
                temp.Add("PageSize", PageSize);

                string url = Url_Api + "GetYKienCuTriAll/";
                return await _httpMethod.PostMethod<List<Item_DanhSachYKienCuTri>>(url, temp);
            }
            catch (Exception)
            {
                return null;
            }
        }

        //Ý kiến cử tri
        public async Task<bool> PostYKienCuTri(YKienCuTri yKienCuTri)
        {
            // Sends the opinion form; the two ids are converted with ToString, while the text
            // fields are passed unchanged.
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("tenNguoiGui", yKienCuTri.tenNguoiGui);
                temp.Add("email", yKienCuTri.email);
                temp.Add("dienThoai", yKienCuTri.dienThoai);
                temp.Add("diaChi", yKienCuTri.diaChi);
                temp.Add("tenTinhNong", yKienCuTri.tenTinhNong);
                temp.Add("noiDungGui", yKienCuTri.noiDungGui);
                temp.Add("linhVucID", yKienCuTri.linhVucID.ToString());
                temp.Add("donViID", yKienCuTri.donViID.ToString());
                temp.Add("imei", yKienCuTri.imei);

                string url = Url_Api + "YKienCuTri";
                var result = await _httpMethod.PostMethod<bool>(url, temp);
                return result;
            }
            catch (Exception)
            {
                // A thrown exception and a server reply of false both come back as false, so
                // callers cannot tell them apart.
                return false;
            }
        }
        #endregion

        #region XacThuc OTP
        /// <summary>
        /// Asks the server to send a verification code for the phone number; Email is optional and
        /// defaults to null.
        /// </summary>
        public async Task<bool> GuiMaXacThuc(string SoDT, string HoTen, string Email = null)
        {
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("SoDT", SoDT);
                temp.Add("HoTen", HoTen);
                // The Email key is always sent, with a null value when no email was given.
                temp.Add("Email", Email);

                string url = Url_Api + "GuiMaXacThuc";
                var result = await _httpMethod.PostMethod<bool>(url, temp);
                return result;
            }
            catch (Exception)
            {
                // Pauses an attached debugger, then reports failure as false.
                System.Diagnostics.Debugger.Break();
                return false;
            }
        }

        /// <summary>
        /// Posts the phone number and the entered code to CheckCodeByUser_Login; true only when the
        /// server confirms, false on a mismatch or an exception.
        /// </summary>
        public async Task<bool> CheckCode_XacThuc(string SoDT, string Code)
        {
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("SoDT", SoDT);
                temp.Add("Code", Code);

                string url = Url_Api + "CheckCodeByUser_Login";
                var result = await _httpMethod.PostMethod<bool>(url, temp);
                return result;
            }
            catch (Exception)
            {
                System.Diagnostics.Debugger.Break();
                return false;
            }
        }
        #endregion

        #region LayMaSoGiaoDich

        //Chi tiết hàng đợi
        public async Task<List<HangDoi_Result>> DanhSachHangDoi()
        {
            // GET for the queue list; null on any exception.
            try
            {
                string url = Url_Api + "App_sp_HANGDOI";
                return await _httpMethod.GetMethod<List<HangDoi_Result>>(url);
            }
            catch (Exception)
            {
                return null;
            }
        }

        //LaySoThuTu
        public async Task<LaySo_Result> LaySoThuTu(int idQuay, string tenQuay, string soDienThoai)
        {
            // Requests a queue number for one counter and phone number; null on any exception.
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("IDQuay", idQuay.ToString());
                temp.Add("SoDienThoai", soDienThoai);
                temp.Add("TenQuay", tenQuay);

                string url = Url_Api + "LaySoThuTu";
                var result = await _httpMethod.PostMethod<LaySo_Result>(url, temp);
                return result;
            }
            catch (Exception)
            {
                System.Diagnostics.Debugger.Break();
                return null;
            }
        }

        //LichSuButSos
        public async Task<List<LichSuButSo_Lst_BySoDienThoai_Result>> LichSuButSos_BySoDienThoai(string soDienThoai)
        {
            // Posts the phone number to LichSuButSos_BySoDienThoai and returns its queue-number
            // history, or null on failure.
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("SoDienThoai", soDienThoai);

                string url = Url_Api + "LichSuButSos_BySoDienThoai";
                var result = await _httpMethod.PostMethod<List<LichSuButSo_Lst_BySoDienThoai_Result>>(url, temp);
                return result;
            }
            catch (Exception)
            {
                System.Diagnostics.Debugger.Break();
                return null;
            }
        }
        #endregion

        #region DVC Trực tuyến
        #region Quản lý
        /// <summary>
        /// GET for the DVC field list; null on any exception.
        /// </summary>
        public async Task<List<ListLinhVuc_DVC>> GetDSLinhVuc_DVC()
        {
            try
            {
                string url = Url_Api + "ListLinhVuc_DVC";
                return await _httpMethod.GetMethod<List<ListLinhVuc_DVC>>(url);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Procedure list for one field code, with the code put into the path; null on failure.
        /// </summary>
        public async Task<List<ListThuTuc_DVC>> GetDSThuTuc_DVC(string malv)
        {
            try
            {
                string url = Url_Api + "ListThuTuc_DVC/" + malv;
                return await _httpMethod.GetMethod<List<ListThuTuc_DVC>>(url);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Looks up a record by receipt number on the Url_TraCuuHS service, scoped by MaQuanHuyen
        /// in the path. The receipt number is appended unescaped, and a custom user-agent header is
        /// sent with the request.
        /// </summary>
        public async Task<HoSo_Model> TraCuuHoSo(string soBN)
        {
            try
            {
                string url = Url_TraCuuHS + MaQuanHuyen + "/searchrecord?recordNo=" + soBN;

                Headers hd = new Headers();
                hd.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                return await _httpMethod.GetMethod<HoSo_Model>(url, hd);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up a record on the Url_TraCuuHS_DV service by posting the receipt number as
        /// soBienNhan; null on failure.
        /// </summary>
        public async Task<HoSo_DonVi_Model> TraCuuHoSo_Donvi(string soBN)
        {
            try
            {
                var temp = new Dictionary<string, string>();
                temp.Add("soBienNhan", soBN);

                string url = Url_TraCuuHS_DV + "/iso/get_tracuu_hoso";
                var result = await _httpMethod.PostMethod<HoSo_DonVi_Model>(url, temp);

                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<List<ListPhuong_DVC>> GetDM_Phuong(string maQuan)
        {
            // Only null falls back to the code 785; an empty string is kept, so the URL then ends
            // with the slash.
            string url = Url_Api + "GetDMPhuong/" + (maQuan ?? "785");
            return await _httpMethod.GetMethod<List<ListPhuong_DVC>>(url);
        }
        public async Task<List<ListDuong_DVC>> GetDM_Duong(string maphuong)
        {
            // Unlike GetDM_Phuong, both null and empty become "0". The same GetDMDuong endpoint is
            // read into ListDuong_DVC here and into ListDuong in GetDuong.
            maphuong = !string.IsNullOrEmpty(maphuong) ? maphuong : "0";
            string url = Url_Api + "GetDMDuong/" + maphuong;
            return await _httpMethod.GetMethod<List<ListDuong_DVC>>(url);
        }
        /// <summary>
        /// Field definitions for one procedure code; errors propagate.
        /// </summary>
        public async Task<List<DVC_GetLstFields>> GetLstFields(string maThuTuc)
        {
            string url = Url_Api + "DVC_ThuTuc_GetLstFields/" + maThuTuc;
            return await _httpMethod.GetMethod<List<DVC_GetLstFields>>(url);
        }
        /// <summary>
        /// Required-file list for one procedure code; errors propagate.
        /// </summary>
        public async Task<List<DVC_DMFile>> DVC_GetListFile(string maThuTuc)
        {
            string url = Url_Api + "DVC_File_LstByMaThuTuc/" + maThuTuc;
            return await _httpMethod.GetMethod<List<DVC_DMFile>>(url);
        }

        /// <summary>
        /// The caller passes the full address, and the untyped object result leaves parsing to the
        /// caller.
        /// </summary>
        public async Task<object> DVC_GetComBoBoxFields(string url)
        {
            return await _httpMethod.GetMethod<object>(url);
        }
        /// <summary>
        /// GET for the district list; errors propagate.
        /// </summary>
        public async Task<List<ListQuan_DVC>> GetDM_Quan()
        {
            string url = Url_Api + "GetDMQuan/";
            return await _httpMethod.GetMethod<List<ListQuan_DVC>>(url);
        }

        /// <summary>
        /// Posts a DVC registration; Files and Fields are each passed as one prepared string. No
        /// try/catch, so failures reach the caller.
        /// </summary>
        public async Task<DVC_DangKyHoSo> DVC_DangKyHoSo_Ins(DVC_DangKyHoSo_Ins_Param param)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("HoTen", param.HoTen);
            temp.Add("UserName", param.UserName);
            // A missing DonViDoVeID becomes a null value through ?. instead of throwing.
            temp.Add("DonViDoVeID", param.DonViDoVeID?.ToString());
            temp.Add("SoCMND", param.socmnd);
            temp.Add("SoDT", param.SoDT);
            temp.Add("DiaChi", param.DiaChi);
            temp.Add("TenLinhVuc", param.TenLinhVuc);
            temp.Add("MaLinhVuc", param.MaLinhVuc);
            temp.Add("TenThuTuc", param.TenThuTuc);
            temp.Add("MaThuTuc", param.MaThuTuc);
            temp.Add("Files", param.Files);
            temp.Add("Fields", param.Fields);

            string url = Url_Api + "DVC_DangKyHoSo_Ins";
            var result = await _httpMethod.PostMethod<DVC_DangKyHoSo>(url, temp);
            return result;
        }

        /// <summary>
        /// Posts a rating of a design unit for one record; DanhGia is sent as "True" or "False",
        /// and the result is a nullable bool from the server.
        /// </summary>
        public async Task<bool?> DVC_DanhGiaDonViTK_ByChuDauTu(long DonViThietKeID, string ChuDauTu, string HoSoID, bool DanhGia)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("DonViThietKeID", DonViThietKeID.ToString());
            temp.Add("UserName", ChuDauTu);
            temp.Add("HoSoID", HoSoID);
            temp.Add("DanhGia", DanhGia.ToString());

            string url = Url_Api + "DVC_DanhGiaDonViTK_ByChuDauTu";
            var result = await _httpMethod.PostMethod<bool?>(url, temp);
            return result;
        }
        /// <summary>
        /// GET for the field list used by the DVC screens; errors propagate.
        /// </summary>
        public async Task<List<DM_LinhVuc_Lst_Result>> DM_LinhVuc_Lst()
        {
            string url = Url_Api + "DM_LinhVuc_Lst/";
            return await _httpMethod.GetMethod<List<DM_LinhVuc_Lst_Result>>(url);
        }

        /// <summary>
        /// Posts the record id to DVC_HoSoDaNop_Detail and returns the submitted record's detail;
        /// errors propagate.
        /// </summary>
        public async Task<DVC_HoSoDaNop_Detail_Result> DVC_HoSoDaNop_Detail(string hoSoID)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("HoSoID", hoSoID);

            string url = Url_Api + "DVC_HoSoDaNop_Detail";
            var result = await _httpMethod.PostMethod<DVC_HoSoDaNop_Detail_Result>(url, temp);
            return result;
        }

        /// <summary>
        /// Pages through one user's submitted records with a fixed page size of 10, filtered by
        /// keyword and field code.
        /// </summary>
        public async Task<List<DVC_HoSoDaNop_LstByUser_Result>> DVC_DangKyHoSo_ListByUser(string keySearch, string maLinhVuc, string userName, int pageIndex)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("KeySearch", keySearch);
            temp.Add("MaLinhVuc", maLinhVuc);
            temp.Add("UserName", userName);
            temp.Add("PageIndex", pageIndex.ToString());
            temp.Add("PageSize", "10");

            string url = Url_Api + "DVC_DangKyHoSo_ListByUser";
            return await _httpMethod.PostMethod<List<DVC_HoSoDaNop_LstByUser_Result>>(url, temp);
        }

        /// <summary>
        /// Pages through the design units this user has chosen, 10 per page.
        /// </summary>
        public async Task<List<DVC_ChuDauTu_DVTK_Result>> DVC_ChuDauTu_DVTK_DaChon(string keySearch, string userName, int pageIndex)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("KeySearch", keySearch);
            temp.Add("UserName", userName);
            temp.Add("PageIndex", pageIndex.ToString());
            temp.Add("PageSize", "10");

            string url = Url_Api + "DVC_ChuDauTu_DVTK_DaChon";
            return await _httpMethod.PostMethod<List<DVC_ChuDauTu_DVTK_Result>>(url, temp);
        }

        public async Task<List<string>> DVC_GetToken_DonViThietKe(long? donViDoVeID)
        {
            // Concatenating a null long? adds nothing, so a missing id leaves the URL ending in
            // the slash.
            string url = Url_Api + "DVC_GetToken_DonViThietKe/" + donViDoVeID;
            return await _httpMethod.GetMethod<List<string>>(url);
        }

        public async Task<List<string>> DVC_ChuDauTu_DVTK_DeleteDonVi_ByChuDauTu(string chuDauTu, long? donViThietKeID)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("ChuDauTu", chuDauTu);
            // ToString on a null long? returns an empty string, so the id is then sent as "".
            temp.Add("DonViThietKeID", donViThietKeID.ToString());

            string url = Url_Api + "DVC_ChuDauTu_DVTK_DeleteDonVi_ByChuDauTu";
            return await _httpMethod.PostMethod<List<string>>(url, temp);
        }
        #endregion

        #region ĐvTK
        /// <summary>
        /// Posts the keyword to App_DM_ThuTuc_LstDVC and returns the matching procedures; errors
        /// propagate.
        /// </summary>
        public async Task<List<DVC_ThuTuc>> App_DM_ThuTuc_LstDVC(string keyWord)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("KeySearch", keyWord);

            string url = Url_Api + "App_DM_ThuTuc_LstDVC";
            return await _httpMethod.PostMethod<List<DVC_ThuTuc>>(url, temp);
        }

        //Điều khoản cho người dân và Đơn vị dò vẽ
        public async Task<string> DVC_DieuKhoanDangKy_DVDV(bool isDonViDoVe)
        {
            // The flag goes into the path as "True" or "False" through string concatenation, and
            // the terms text comes back as a string.
            string url = Url_Api + "DVC_DieuKhoanDangKy_DVDV/" + isDonViDoVe;
            return await _httpMethod.GetMethod<string>(url);
        }
        #endregion
        #region DVC_DonViThietKe 
        /// <summary>
        /// Posts a design-unit registration; the two File fields carry strings prepared by the
        /// caller, and the ids are sent through ToString.
        /// </summary>
        public async Task<DVC_DKDonViDoVe_Ins_Result> DVC_DonViThietKe_Ins(DVC_DKDonViDoVe_Ins_Param param)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("UserName", param.UserName);
            temp.Add("TenDonVi", param.TenDonVi);
            temp.Add("SoDT", param.SoDT);
            temp.Add("Email", param.Email);
            temp.Add("SoNha", param.SoNha);
            temp.Add("DuongID", param.DuongID.ToString());
            temp.Add("TenDuong", param.TenDuong);
            temp.Add("PhuongID", param.PhuongID.ToString());
            temp.Add("TenPhuong", param.TenPhuong);
            temp.Add("File_DKKD", param.File_DKKD);
            temp.Add("File_NLuc", param.File_NLuc);
            temp.Add("SoCN_DKKD", param.SoCN_DKKD);

            string url = Url_Api + "DVC_DonViThietKe_Ins";
            var result = await _httpMethod.PostMethod<DVC_DKDonViDoVe_Ins_Result>(url, temp);
            return result;
        }

        /// <summary>
        /// Posts a drawing request for one design unit with the owner, land and procedure fields;
        /// errors propagate.
        /// </summary>
        public async Task<DVC_DKDonViDoVe_Result> DVC_DKThietKeBanVe(DVC_DKThietKeBanVe_Param param)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("DonViThietKeID", param.DonViThietKeID.ToString());
            temp.Add("ChuDauTu", param.ChuDauTu);
            temp.Add("TenChuHo", param.TenChuHo);
            temp.Add("SoDT", param.SoDT);
            temp.Add("SoTo", param.SoTo);
            temp.Add("SoThua", param.SoThua);
            temp.Add("FileGCNDat", param.FileGCNDat);
            temp.Add("SoNha", param.SoNha);
            temp.Add("DuongID", param.DuongID.ToString());
            temp.Add("TenDuong", param.TenDuong);
            temp.Add("PhuongID", param.PhuongID.ToString());
            temp.Add("TenPhuong", param.TenPhuong);
            temp.Add("MaLinhVuc", param.MaLinhVuc);
            temp.Add("TenLinhVuc", param.TenLinhVuc);
            temp.Add("MaThuTuc", param.MaThuTuc);
            temp.Add("TenThuTuc", param.TenThuTuc);

            string url = Url_Api + "DVC_DKThietKeBanVe";
            var result = await _httpMethod.PostMethod<DVC_DKDonViDoVe_Result>(url, temp);
            return result;
        }

        public async Task<List<string>> DVC_ChuDauTu_DVTK_XacNhanTuVan(long chuDauTu_DVTKID)
        {
            // Confirmation by id in the path; the returned strings come back to the caller as they
            // are.
            string url = Url_Api + "DVC_ChuDauTu_DVTK_XacNhanTuVan/" + chuDauTu_DVTKID;
            var result = await _httpMethod.GetMethod<List<string>>(url);
            return result;
        }

        /// <summary>
        /// Pages through chosen units that have already given advice, 10 per page.
        /// </summary>
        public async Task<List<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result>> DVC_ChuDauTu_DVTK_DaChon_DaTuVan(string keySearch, string userName, int pageIndex)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("KeySearch", keySearch);
            temp.Add("UserName", userName);
            temp.Add("PageIndex", pageIndex.ToString());
            temp.Add("PageSize", "10");

            string url = Url_Api + "DVC_ChuDauTu_DVTK_DaChon_DaTuVan";
            return await _httpMethod.PostMethod<List<DVC_ChuDauTu_DVTK_DaChon_DaTuVan_Result>>(url, temp);
        }
        #endregion
        #region DonViDoVe_Chinh
        /// <summary>
        /// Pages through units this owner has not chosen yet, 10 per page, filtered by keyword.
        /// </summary>
        public async Task<List<DonViDoVe_Lst>> DVC_DonViDoVe_LstChuaChon_ByChuDauTu(string keySearch, string chuDauTu, int pageIndex)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("ChuDauTu", chuDauTu);
            temp.Add("KeySearch", keySearch);
            temp.Add("PageIndex", pageIndex.ToString());
            temp.Add("PageSize", "10");

            string url = Url_Api + "DVC_DonViDoVe_LstChuaChon_ByChuDauTu";
            return await _httpMethod.PostMethod<List<DonViDoVe_Lst>>(url, temp);
        }

        public async Task<long?> User_NguoiDan_CheckDonViDoVe_ByUserName(string userName)
        {
            // The user name goes into the path unescaped; the nullable result comes straight from
            // the server.
            string url = Url_Api + "User_NguoiDan_CheckDonViDoVe_ByUserName/" + userName;
            return await _httpMethod.GetMethod<long?>(url);
        }

        /// <summary>
        /// Procedure list filtered by a numeric category and a keyword; errors propagate.
        /// </summary>
        public async Task<List<DVC_ThuTuc>> DM_ThuTuc_LstByPhanLoai(int phanLoai, string keyWord)
        {
            var temp = new Dictionary<string, string>();
            temp.Add("PhanLoai", phanLoai.ToString());
            temp.Add("KeySearch", keyWord);

            string url = Url_Api + "DM_ThuTuc_LstByPhanLoai";
            return await _httpMethod.PostMethod<List<DVC_ThuTuc>>(url, temp);
        }

        /// <summary>
        /// Procedure detail by numeric id in the path; errors propagate.
        /// </summary>
        public async Task<DM_ThuTuc_Detail_Result> DM_ThuTuc_Detail(int thuTucID)
        {
            string url = Url_Api + "DM_ThuTuc_Detail/" + thuTucID;
            return await _httpMethod.GetMethod<DM_ThuTuc_Detail_Result>(url);
        }
        #endregion
        #endregion
        #region UploadFile
        /// <summary>
        /// Uploads a file by path or from byteData and returns the server's reply string, or null
        /// on any exception.
        /// </summary>
        public async Task<string> UploadFile(string path, string tenFile, bool isFile, byte[] byteData = null)
        {
            try
            {
                // Path.GetExtension returns the extension with its leading dot, or an empty string
                // when the path has none.
                string typeFile = Path.GetExtension(path);

                // isFile picks the document endpoint; false picks the image endpoint.
                string url = (isFile) ? _urlUploadFile : _urlUploadImg;
                // The name is tenFile, then the local time to ten-thousandths of a second, then
                // "." and the extension, so two uploads in the same tick would share a name.
                string fileName = tenFile + DateTime.Now.ToString("yyyyMMddHHmmssffff") + "." + typeFile;

                // path, the built name and the optional bytes are passed on as they are; how
                // byteData and path are combined is up to UploadMethod.
                string result = await _httpMethod.UploadMethod(url, path, fileName, byteData);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Image-upload shortcut: "VPTT" prefix, image endpoint and no byte buffer.
        /// </summary>
        public Task<string> UploadFile(string path) => UploadFile(path, "VPTT", false);
        #endregion

        #region Firebase    
        /// <summary>
        /// Registers a push token for a device imei; returns the server's integer, or null when the
        /// call throws.
        /// </summary>
        public async Task<int?> InsertToken(string imei, string token)
        {
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("Token", token);
                temp.Add("Imei", imei);

                string url = Url_Api + "insertToken_Imei";
                var result = await _httpMethod.PostMethod<int>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Removes a user's token through Chat_RemoveUserOnline; null on failure, as in
        /// InsertToken.
        /// </summary>
        public async Task<int?> RemoveToken(string userName, string token)
        {
            try
            {
                var temp = new Dictionary<string, string>();

                temp.Add("userName", userName);
                temp.Add("token", token);

                string url = Url_Api + "Chat_RemoveUserOnline";
                var result = await _httpMethod.PostMethod<int>(url, temp);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        //push message
        public async Task PushNotifiAsync(List<string> lstTokens, string title, string noidung, string id = "", string key = "")
        {
            // A null or empty token list sends nothing, and the method finishes without a request.
            if (lstTokens != null && lstTokens.Count > 0)
            {
                ClassFirebase obj = new ClassFirebase();
                // All tokens go in one request through registration_ids.
                obj.registration_ids = lstTokens.ToArray();

                //Notification
                obj.notification = new objNotifis();
                // The notification block is what the device shows; the "default" sound value asks
                // for the standard notification sound.
                obj.notification.body = noidung;
                obj.notification.title = title;
                obj.notification.sound = "default";// nhạc chuông của thông bao

                //Data
                obj.data = new objdata();
                // The data block repeats the body and title (the title as fullName) and adds key
                // and ID, which default to empty strings.
                obj.data.text = noidung;
                obj.data.key = key;
                obj.data.ID = id;
                obj.data.fullName = title;

                // The reply text from sendFirebase is discarded, so a failed send looks the same
                // as a successful one to callers.
                await sendFirebase(obj);
            }
        }

        /// <summary>
        /// Posts any object, serialized as UTF-8 JSON, to Url_Firebase and returns the response
        /// body on a success status, or null otherwise.
        /// </summary>
        public async Task<string> sendFirebase(object item)
        {
            try
            {
                // A new HttpClient is created and disposed on each call, so no headers or timeout
                // carry over between sends.
                using (var client = new System.Net.Http.HttpClient())
                {
                    // A request that takes longer than ten seconds is cancelled, and the exception
                    // is caught below as a failure.
                    client.Timeout = TimeSpan.FromSeconds(10);
                    // Builds the Authorization header from the "key" scheme and keyApi with "=" in
                    // front.
                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("key", "=" + keyApi);
                    var content = new StringContent(JsonConvert.SerializeObject(item), System.Text.Encoding.UTF8, "application/json");
                    // The body is the Newtonsoft serialization of item, using the property names
                    // of the object passed in.
                    var result = await client.PostAsync(Url_Firebase, content);

                    // A non-success status returns null without reading the body.
                    if (result.IsSuccessStatusCode)
                    {
                        string resultContent = await result.Content.ReadAsStringAsync();
                        return resultContent;
                    }
                    else
                        return null;
                }
            }
            catch (Exception)
            {
                // Network errors, timeouts and serialization errors all come back as null.
                return null;
            }
        }
        #endregion

        #region DownloadFile
        /// <summary>
        /// Reads the response at _url as a string through GetMethod&lt;string&gt;; null on any
        /// exception.
        /// </summary>
        public async Task<string> DownloadFileBase64(string _url)
        {
            try
            {
                var result = await _httpMethod.GetMethod<string>(_url);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same as DownloadFileBase64 but sends an Accept header of text/plain, so the server is
        /// asked for plain text.
        /// </summary>
        public async Task<string> DownloadFileBase64String(string _url)
        {
            try
            {
                Headers headers = new Headers { { "Accept", "text/plain" } };
                var result = await _httpMethod.GetMethod<string>(_url, headers);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
