// Part of the stand-in of the app's backend server: the in-memory store (seed, optional JSON file), generated images and helpers.
using System.Globalization;
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace VelvoMex.Server;

/// <summary>
/// Keeps named tables of JSON objects, loaded from the data file if it exists, or else from the
/// embedded seed.json with its "now±N" dates turned into local times. On load it creates
/// placeholder files for slides and files, and barcode PNGs for tickets, under the files root,
/// skipping any file that already exists. Save writes the tables back only when their serialized
/// JSON differs from the last write. Full resolves a relative path and gives null outside the files
/// root. J adds field readers, ISO formatting, tone-insensitive search, paging and ☺-joined path
/// lists.
/// </summary>
public class Store
{
    public readonly Dictionary<string, List<JsonObject>> Tables = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, (string Code, DateTime Until)> Otp = new();
    public readonly HashSet<string> IssuedTokens = new();
    public readonly string FilesRoot, DataFile;
    string _saved;

    public Store(string dataFile = null, string filesRoot = null)
    {
        DataFile = string.IsNullOrEmpty(dataFile) ? null : Path.GetFullPath(dataFile);
        FilesRoot = Path.GetFullPath(filesRoot ?? (DataFile != null ? DataFile + ".files" : Path.Combine(Path.GetTempPath(), "velvomex-server-" + Guid.NewGuid().ToString("N")))) + Path.DirectorySeparatorChar;
        JsonNode seed;
        if (DataFile != null && File.Exists(DataFile)) seed = JsonNode.Parse(File.ReadAllText(DataFile));
        else
        {
            using var s = typeof(Store).Assembly.GetManifestResourceStream("seed.json");
            seed = JsonNode.Parse(s);
            Relative(seed);
        }
        foreach (var (k, v) in seed.AsObject())
            if (v is JsonArray) Tables[k] = v.AsArray().Select(n => (JsonObject)n.DeepClone()).ToList();
        foreach (var f in T("slides")) Image("ServiceAPI" + f.S("Path"));
        foreach (var f in T("files")) Image("WebSite" + f.S("Path"));
        foreach (var t in T("tickets")) Barcode(t);
    }

    public List<JsonObject> T(string name) => Tables.TryGetValue(name, out var l) ? l : Tables[name] = new();
    public long NextId(string table, string key) => T(table).Select(o => o.L(key)).DefaultIfEmpty(0).Max() + 1;
    public JsonObject Find(string table, string key, object value) => T(table).FirstOrDefault(o => o.S(key) == value?.ToString());
    public List<string> TokensOf(string who) => T("tokens").Where(t => t.S("Imei") == who && !string.IsNullOrEmpty(who)).Select(t => t.S("Token")).Distinct().ToList();

    public List<string> StaffTokens(string area) => T("staff").Where(s => s.S("Area") == area).Select(s => s.S("Token")).ToList();

    /// Writes the tables to DataFile when they changed since the last write (called after every request, GETs change data too).
    public void Save()
    {
        if (DataFile == null) return;
        var o = new JsonObject();
        foreach (var (k, v) in Tables) o[k] = new JsonArray(v.Select(x => (JsonNode)x.DeepClone()).ToArray());
        if (o.ToJsonString(J.Opts) is var json && json != _saved) File.WriteAllText(DataFile, _saved = json);
    }

    public string Full(string rel)
    {
        var p = Path.GetFullPath(Path.Combine(FilesRoot, Regex.Replace(rel ?? "", @"^[/\\]+", "")));
        return p.StartsWith(FilesRoot) ? p : null;
    }

    public void Put(string rel, byte[] data)
    {
        var p = Full(rel);
        Directory.CreateDirectory(Path.GetDirectoryName(p));
        File.WriteAllBytes(p, data);
    }

    void Image(string rel)
    {
        if (File.Exists(Full(rel))) return;
        int h = rel.Aggregate(17, (a, ch) => a * 31 + ch) & 0xFFFFFF;
        if (!Regex.IsMatch(rel, @"\.(png|jpe?g|gif)$", RegexOptions.IgnoreCase))
        { Put(rel, Encoding.UTF8.GetBytes("Tài liệu mẫu: " + Path.GetFileName(rel) + "\n")); return; }
        Put(rel, Png(480, 240, (x, y) => ((x / 40 + y / 40) % 2 == 0 ? h : h ^ 0x303030) + (y / 4 << 8) & 0xFFFFFF));
    }

    public void Barcode(JsonObject t)
    {
        var rel = "WebSite" + t.S("UrlBarcode");
        if (t.S("UrlBarcode") == null || File.Exists(Full(rel))) return;
        var bars = new List<bool>();
        foreach (var ch in "*" + t.S("SoThuTu") + "*")
            for (int b = 7; b >= 0; b--) { bars.AddRange(Enumerable.Repeat(true, ((ch >> b) & 1) == 1 ? 3 : 1)); bars.AddRange(new[] { false, false }); }
        Put(rel, Png(bars.Count + 20, 80, (x, y) => x < 10 || x >= bars.Count + 10 || y < 8 || y > 72 || !bars[x - 10] ? 0xFFFFFF : 0));
    }

    static byte[] Png(int w, int h, Func<int, int, int> rgb)
    {
        var raw = new MemoryStream();
        using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            for (int y = 0; y < h; y++)
            {
                z.WriteByte(0);
                for (int x = 0; x < w; x++) { int c = rgb(x, y); z.Write(new[] { (byte)(c >> 16), (byte)(c >> 8), (byte)c }); }
            }
        var o = new MemoryStream();
        o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        void Chunk(string type, byte[] d)
        {
            var td = Encoding.ASCII.GetBytes(type).Concat(d).ToArray();
            o.Write(BE(d.Length)); o.Write(td);
            uint c = 0xFFFFFFFF;
            foreach (var b in td) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
            o.Write(BE((int)~c));
        }
        Chunk("IHDR", BE(w).Concat(BE(h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
        Chunk("IDAT", raw.ToArray());
        Chunk("IEND", Array.Empty<byte>());
        return o.ToArray();
    }
    static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

    // Seed dates are written "now", "now-3d", "now+2h", "now-30m" and become local ISO times at load.
    static void Relative(JsonNode n)
    {
        if (n is JsonObject o)
            foreach (var k in o.Select(p => p.Key).ToList())
            {
                if (o[k] is JsonValue v && v.TryGetValue(out string s) && Regex.Match(s, @"^now(?:([+-]\d+)([dhm]))?$") is { Success: true } m)
                {
                    var d = DateTime.Now;
                    if (m.Groups[1].Success) { int q = int.Parse(m.Groups[1].Value); d = m.Groups[2].Value == "d" ? d.AddDays(q) : m.Groups[2].Value == "h" ? d.AddHours(q) : d.AddMinutes(q); }
                    o[k] = J.Iso(d);
                }
                else if (o[k] != null) Relative(o[k]);
            }
        else if (n is JsonArray a) foreach (var c in a) if (c != null) Relative(c);
    }
}

public static class J
{
    public static readonly JsonSerializerOptions Opts = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public static string Iso(DateTime d) => d.ToString("yyyy-MM-dd'T'HH:mm:ss", Inv);
    public static string Vn(DateTime d, string f = "dd/MM/yyyy HH:mm") => d.ToString(f, Inv);
    public static string S(this JsonObject o, string k) => o[k]?.ToString();
    public static long L(this JsonObject o, string k) => long.TryParse(o.S(k), out var v) ? v : 0;
    public static bool B(this JsonObject o, string k) => o.S(k) is "true" or "True" or "1";
    public static DateTime D(this JsonObject o, string k) => DateTime.TryParse(o.S(k), Inv, DateTimeStyles.None, out var d) ? d : DateTime.MinValue;
    public static JsonObject Copy(this JsonObject o) => (JsonObject)o.DeepClone();
    public static long Epoch(DateTime d) => new DateTimeOffset(d).ToUnixTimeMilliseconds();

    public static JsonObject Set(this JsonObject o, params (string Key, JsonNode Value)[] kv)
    {
        foreach (var (k, v) in kv) o[k] = v;
        return o;
    }

    // Text search ignoring case and Vietnamese tone marks.
    public static bool Has(string hay, string needle) => string.IsNullOrEmpty(needle) ||
        Inv.CompareInfo.IndexOf(hay ?? "", needle, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0;
    public static bool Has(this JsonObject o, string needle, params string[] keys) => string.IsNullOrEmpty(needle) || keys.Any(k => Has(o.S(k), needle));

    public static IEnumerable<T> Page<T>(IEnumerable<T> src, string index, string size)
    {
        int i = int.TryParse(index, out var a) && a > 0 ? a : 1, s = int.TryParse(size, out var b) && b > 0 ? b : 10;
        return src.Skip((i - 1) * s).Take(s);
    }

    // Paths joined with ☺ (trailing ☺), leading slashes collapsed to one.
    public static string Paths(string s) => string.IsNullOrWhiteSpace(s) ? null :
        string.Concat(s.Split('☺', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(p => "/" + p.TrimStart('/', '\\') + "☺"));
    public static string[] Split(string s) => (s ?? "").Split('☺', StringSplitOptions.RemoveEmptyEntries);
}
