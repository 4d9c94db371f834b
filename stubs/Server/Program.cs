// Part of the stand-in of the app's backend server: host, routing, token, uploads, static files, web pages and FCM.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.StaticFiles;

namespace VelvoMex.Server;

/// <summary>
/// Hosts an ASP.NET Core server in which every request goes through one handler. The handler reads
/// form fields and the first uploaded file (or else the raw body) into a per-request context. It
/// then picks a route: the API name table, the fixed paths, the search-record pattern, stored
/// files, or web pages, answering 404 when none matches. The handler runs under a lock on the
/// shared store. Unless the handler returns an IResult, its result is serialized to JSON with
/// "~host/" replaced by the request's base address, and the store is saved afterwards. When no data
/// file is set, the files folder is deleted on shutdown.
/// </summary>
public class Ctx
{
    public HttpContext Http;
    public Store S;
    public string Arg = "", Body;
    public Dictionary<string, string> Form = new(StringComparer.OrdinalIgnoreCase);
    public (string Name, byte[] Data) Upload;
    public string Base => $"{Http.Request.Scheme}://{Http.Request.Host}";
    public List<JsonObject> T(string name) => S.T(name);
    public string F(string k) => Form.TryGetValue(k, out var v) ? v.Trim() : Http.Request.Query[k].ToString().Trim();
    public string Fn(string k) => F(k) is var v && v != "" ? v : null;
    public long? I(string k) => long.TryParse(F(k), out var v) ? v : null;
    public double? Dbl(string k) => double.TryParse(F(k).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : null;
    public DateTime? Day(string k) => DateTime.TryParse(F(k), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.Date : null;
    public bool Bo(string k) => F(k).Equals("true", StringComparison.OrdinalIgnoreCase) || F(k) == "1";
}

public static class ServerApp
{
    public static readonly Dictionary<string, Func<Ctx, object>> Api = new(StringComparer.OrdinalIgnoreCase);
    public static readonly Dictionary<string, Func<Ctx, object>> Paths = new(StringComparer.OrdinalIgnoreCase);

    static ServerApp()
    {
        Home.Map(Api); ViPham.Map(Api); SuaChua.Map(Api); DichVuCong.Map(Api); AnNinh.Map(Api);
        Paths["/App/ServiceAPI/getToken"] = GetToken;
        Paths["/App.Q5/WebSite/upload.ashx"] = c => Save(c, false);
        Paths["/App.Q5/WebSite/Support/receiTypeFileFromApp"] = c => Save(c, true);
        Paths["/vi-dashboard-api-1.0/iso/get_tracuu_hoso"] = DichVuCong.TraCuuDonVi;
        Paths["/fcm/send"] = Fcm;
    }

    public static void Main(string[] args) => Create(args, null).Run();

    /// Builds the server (not started): call StartAsync/StopAsync, or Run. url null = --urls / ASPNETCORE_URLS / http://127.0.0.1:5080.
    public static WebApplication Create(string[] args, string url)
    {
        var b = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args ?? Array.Empty<string>(), ContentRootPath = AppContext.BaseDirectory, ApplicationName = typeof(ServerApp).Assembly.GetName().Name });
        b.Logging.SetMinimumLevel(LogLevel.Warning);
        b.WebHost.UseUrls(url ?? b.Configuration["urls"] ?? "http://127.0.0.1:5080");
        b.Services.AddSingleton(new Store(Environment.GetEnvironmentVariable("VELVOMEX_SERVER_DATA")));
        var app = b.Build();
        var store = app.Services.GetRequiredService<Store>();
        app.Run(http => Handle(http, store));
        if (store.DataFile == null) app.Lifetime.ApplicationStopped.Register(() => { try { Directory.Delete(store.FilesRoot, true); } catch (IOException) { } });
        return app;
    }

    /// The address the started server listens on (useful with port 0).
    public static string Address(WebApplication app) => app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();

    public static Store StoreOf(WebApplication app) => app.Services.GetRequiredService<Store>();

    static async Task Handle(HttpContext http, Store store)
    {
        var req = http.Request;
        var path = Regex.Replace(req.Path.Value ?? "/", "/{2,}", "/");
        var c = new Ctx { Http = http, S = store };
        if (req.HasFormContentType)
        {
            var form = await req.ReadFormAsync();
            foreach (var kv in form) c.Form[kv.Key] = kv.Value.ToString();
            if ((form.Files.GetFile("file") ?? form.Files.FirstOrDefault()) is { } f)
            {
                using var ms = new MemoryStream();
                await f.CopyToAsync(ms);
                c.Upload = (f.FileName, ms.ToArray());
            }
        }
        else if (req.ContentLength > 0 || req.Headers.TransferEncoding.Count > 0) c.Body = await new StreamReader(req.Body).ReadToEndAsync();

        Func<Ctx, object> h = null;
        if (Rest(path, "/App.Q5/ServiceAPI/api/") is string api)
        {
            int i = api.IndexOf('/');
            Api.TryGetValue(i < 0 ? api : api[..i], out h);
            c.Arg = i < 0 ? "" : Uri.UnescapeDataString(api[(i + 1)..].TrimEnd('/'));
        }
        else if (Paths.TryGetValue(path.TrimEnd('/'), out var p)) h = p;
        else if (Regex.Match(path, @"^/icloudgate/version4/restapi/onegate/([^/]*)/searchrecord/?$", RegexOptions.IgnoreCase) is { Success: true } m)
        { c.Arg = m.Groups[1].Value; h = DichVuCong.SearchRecord; }
        else if (Rest(path, "/App.Q5/WebSite/") is string w) h = _ => File(store, "WebSite/" + w);
        else if (Rest(path, "/App.Q5/ServiceAPI/") is string s) h = _ => File(store, "ServiceAPI/" + s);
        else if (Rest(path, "/web/") is string page) { c.Arg = page.TrimEnd('/'); h = Web; }
        if (h == null) { http.Response.StatusCode = 404; return; }

        IResult res;
        lock (store)
        {
            var o = h(c);
            res = o as IResult ?? Results.Text(JsonSerializer.Serialize(o, J.Opts).Replace("~host/", c.Base + "/"), "application/json; charset=utf-8");
            store.Save();
        }
        await res.ExecuteAsync(http);
    }

    static string Rest(string path, string prefix) => path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? path[prefix.Length..].TrimStart('/') : null;

    static IResult File(Store s, string rel)
    {
        var p = s.Full(rel);
        if (p == null || !System.IO.File.Exists(p)) return Results.NotFound();
        return Results.File(p, new FileExtensionContentTypeProvider().TryGetContentType(p, out var t) ? t : "application/octet-stream");
    }

    // OAuth-like client_credentials token; always 200.
    static object GetToken(Ctx c)
    {
        var key = Environment.GetEnvironmentVariable("VELVOMEX_CLIENT_KEY") ?? "YOUR_CLIENT_KEY";
        var id = c.F("client_id");
        var err = c.F("grant_type") != "client_credentials" ? "unsupported_grant_type"
            : id == "" || c.F("client_secret") != Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(id + "@" + key)) ? "invalid_client" : null;
        if (err != null) return new JsonObject { ["error"] = err, ["Error"] = err };
        var t = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=');
        c.S.IssuedTokens.Add(t);
        return new { access_token = t, AccessToken = t, token_type = "bearer", expires_in = 86400 };
    }

    // Uploads: images answer "~/Upload/<kind>/<name>" as plain text, files a JSON string "/Upload/<kind>/<name>". Failure = empty body.
    static IResult Save(Ctx c, bool isFile)
    {
        if (c.Upload.Data == null || c.Upload.Data.Length == 0) return Results.Text("");
        var name = c.Upload.Name ?? "";
        var kind = Regex.Match(name, @"^[A-Za-z_]+").Value.TrimEnd('_');
        var ext = Regex.Match(name, @"\.([A-Za-z0-9]{1,5})$").Groups[1].Value.ToLowerInvariant();
        var rel = $"/Upload/{(kind == "" ? (isFile ? "File" : "Image") : kind)}/{DateTime.Now:yyyyMMddHHmmss}_{Guid.NewGuid().ToString("N")[..8]}.{(ext == "" ? "bin" : ext)}";
        c.S.Put("WebSite" + rel, c.Upload.Data);
        c.S.T("uploads").Add(new JsonObject { ["Path"] = rel, ["TenGoc"] = name, ["Size"] = c.Upload.Data.Length, ["Ngay"] = J.Iso(DateTime.Now) });
        return isFile ? Results.Text(JsonSerializer.Serialize(rel), "application/json") : Results.Text("~" + rel, "text/plain");
    }

    // Plain page for the URL_ modules and procedure links opened in the app's WebView.
    static IResult Web(Ctx c)
    {
        var m = c.S.Find("modules", "MaModule", c.Arg);
        var tt = c.S.Find("thuTuc", "MaThuTuc", c.Arg);
        var title = System.Net.WebUtility.HtmlEncode(m?.S("TenModule") ?? tt?.S("TenThuTuc") ?? c.Arg).Replace("\n", " ");
        var body = tt != null ? tt.S("MoTa") : $"<p>Trang {title} của {System.Net.WebUtility.HtmlEncode(c.F("ma") is var q && q != "" ? "đơn vị " + q : "quận")}.</p>";
        return Results.Content($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\"><title>{title}</title></head><body><h2>{title}</h2>{body}</body></html>", "text/html; charset=utf-8");
    }

    // FCM legacy send: records each push and answers like FCM.
    static object Fcm(Ctx c)
    {
        JsonObject msg;
        try { msg = JsonNode.Parse(c.Body ?? "{}") as JsonObject ?? new JsonObject(); } catch (JsonException) { return Results.BadRequest(); }
        int n = (msg["registration_ids"] as JsonArray)?.Count ?? (msg["to"] != null ? 1 : 0);
        c.T("fcm").Add(new JsonObject { ["Ngay"] = J.Iso(DateTime.Now), ["Authorization"] = c.Http.Request.Headers.Authorization.ToString(), ["Message"] = msg });
        Console.WriteLine($"[fcm] {n} -> {msg["notification"]?["title"]}: {msg["notification"]?["body"]}");
        return new { multicast_id = DateTime.Now.Ticks, success = n, failure = 0, canonical_ids = 0, results = Enumerable.Range(0, n).Select(i => new { message_id = $"0:{DateTime.Now.Ticks}.{i}" }) };
    }
}
