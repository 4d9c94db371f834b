// Stand-in for the Android phone as a whole: starts Xamarin.Forms' platform on it, runs work on its main thread, and takes the user's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Handset
{
    public static class Phone
    {
        public static readonly Loop Loop = new Loop();
        public static Screen Screen { get; private set; }
        public static string DataDir { get; private set; }
        public static TimeSpan Timeout = TimeSpan.FromSeconds(20), Quiet = TimeSpan.FromMilliseconds(100);
        public static bool Quit;
        public static readonly Dictionary<string, (string help, Func<string, string> run)> Commands = new Dictionary<string, (string, Func<string, string>)>();

        // Boots the platform once; data (Application.Properties, device id) is kept next to VELVOMEX_SETTINGS_FILE or in dataDir.
        public static void Start(string dataDir = null)
        {
            var settings = Environment.GetEnvironmentVariable("VELVOMEX_SETTINGS_FILE");
            DataDir = dataDir ?? (string.IsNullOrEmpty(settings) ? Path.Combine(Path.GetTempPath(), "velvomex-phone") : Path.GetDirectoryName(Path.GetFullPath(settings)));
            Directory.CreateDirectory(DataDir);
            if (Screen != null) { Screen.Dismiss(); return; }
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            // The idiom is fixed to Phone here, whereas Xamarin.Forms on Android sets Tablet on
            // devices whose smallest screen width is large enough.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new string[0]);
            Registrar.ExtraAssemblies = new[] { typeof(Xamarin.Forms.Xaml.Extensions).Assembly }; // Xamarin.Forms.Xaml's services (style sheets' loader)
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertiesFile>();
            Screen = new Screen();
        }

        // Runs work on the main thread, waits until the phone is idle and returns the screen.
        public static string Run(Action action) => Run(() => { action(); return Task.CompletedTask; });
        public static string Run(Func<Task> action)
        {
            Task task = null;
            Loop.Enqueue(() => { try { task = action(); } catch (Exception e) { task = Task.FromException(e); } });
            Settle(() => task != null && task.IsCompleted);
            if (task?.IsFaulted == true) ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
            return Show();
        }

        public static string Show()
        {
            string s = null;
            Loop.Enqueue(() => { try { s = Screen.Render(); } catch (Exception e) { s = "(the screen could not be drawn: " + e.Message + ")"; } });
            Loop.RunUntilIdle(() => true, () => true, Timeout, TimeSpan.Zero);
            return s;
        }

        static void Settle(Func<bool> done)
        {
            var end = DateTime.UtcNow + Timeout;
            for (int i = 0; ; i++)
            {
                var left = end - DateTime.UtcNow;
                if (!Loop.RunUntilIdle(done, () => Screen.Asking, left > TimeSpan.Zero ? left : TimeSpan.Zero, Quiet))
                {
                    Console.WriteLine($"[phone] still busy after {Timeout.TotalSeconds} s");
                    return;
                }
                if (i == 5) return;
                bool changed = false;
                Loop.Enqueue(() => changed = Screen.Sync());
                Loop.RunUntilIdle(() => true, () => true, Timeout, TimeSpan.Zero);
                if (!changed) return;
            }
        }

        public static string Tap(int n) => Do(n.ToString());
        public static string Type(int n, string text) => Do($"{n} {text}");
        public static string Tap(string text) => Tap(Find(text));
        public static string Type(string text, string value) => Type(Find(text), value);
        public static string Back() => Do("back");
        public static int Find(string text)
        {
            Show();
            var i = Screen.Targets.FindIndex(t => t.Text?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            return i >= 0 ? i + 1 : throw new ArgumentException($"nothing to act on shows \"{text}\" on:\n{Screen.Text}");
        }

        public static string Help =>
            "N            tap item N\nN text       type text into entry N, pick item 'text' (or number) of picker N, set date N (dd/MM/yyyy), switch N on/off\n" +
            "list N       show the items of picker N\nback         the phone's back button (or cancel a dialog)\nmenu         open/close the side menu\nswipe left|right  swipe the cards in view (left: the next)\nscroll       scroll the list in view down by ten rows\n" +
            string.Concat(Commands.Select(c => c.Value.help + "\n")) + "quit         close the app";

        // Takes one user command; returns what the user sees afterwards (a note, then the screen).
        public static string Do(string line)
        {
            line = line?.Trim() ?? "";
            var word = line.Split(' ')[0].ToLowerInvariant();
            var rest = line.Substring(word.Length).Trim();
            string note = null;
            try
            {
                if (word == "" || word == "show") return Show();
                if (word == "help") return Help;
                if (word == "quit") { Quit = true; return ""; }
                if (word == "list")
                    return Target(rest).Element is Picker p ? string.Join("\n", p.Items.Select((x, i) => $"  {i + 1}. {x}")) : "(not a picker)";
                if (Commands.TryGetValue(word, out var c)) note = Run0(() => c.run(rest));
                else if (word == "back") note = Run0(Screen.Back);
                else if (word == "menu") note = Run0(Screen.Menu);
                else if (word == "swipe") note = Run0(() => Screen.Swipe(rest));
                else if (word == "scroll") note = Run0(Screen.Scroll);
                else if (int.TryParse(word, out _))
                {
                    var t = Target(word);
                    note = Run0(() => { t.Act(rest.Length > 0 ? rest : null); return null; });
                }
                else note = "(unknown command; help lists them)";
            }
            catch (Exception e) { note = "(" + (e.InnerException ?? e).Message + ")"; }
            var screen = Show();
            return note == null ? screen : note + Environment.NewLine + screen;
        }

        static string Run0(Func<string> act) { string note = null; Run(() => { note = act(); }); return note; }

        static Screen.Target Target(string n)
        {
            if (Screen.Targets.Count == 0) Show();
            return int.TryParse(n, out var i) && i >= 1 && i <= Screen.Targets.Count ? Screen.Targets[i - 1] : throw new ArgumentException($"no item {n} on the screen");
        }
    }
}
