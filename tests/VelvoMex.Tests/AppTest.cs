using System;
using System.IO;
using Handset;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelvoMex.Tests
{
    // Each test starts the app afresh on the stand-in phone (a new device: its own settings and data),
    // as the host does, against the stand-in server, which runs in-process for the whole test run.
    public abstract class AppTest
    {
        static readonly Lazy<Microsoft.AspNetCore.Builder.WebApplication> server = new Lazy<Microsoft.AspNetCore.Builder.WebApplication>(() =>
        {
            var app = Server.ServerApp.Create(new string[0], "http://127.0.0.1:0");
            app.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("VELVOMEX_SERVER", Server.ServerApp.Address(app));
            return app;
        });

        protected static Server.Store Store => Server.ServerApp.StoreOf(server.Value);

        // A small PNG that the camera or gallery hands back (`photo PATH`).
        protected static readonly string Photo = Path.Combine(Path.GetTempPath(), "velvomex-test.png");
        static AppTest() => File.WriteAllBytes(Photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGM4YWQERwzEcQDxIxLBm7UkwAAAAABJRU5ErkJggg=="));
        protected string Screen;
        // What the phone printed while the app started.
        protected readonly string AtStart;

        protected AppTest()
        {
            _ = server.Value;
            var dir = Path.Combine(Path.GetTempPath(), "velvomex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("VELVOMEX_SETTINGS_FILE", Path.Combine(dir, "settings.json"));
            AtStart = StartApp();
        }

        // Starts the app on the phone, as the host does (again: a restart on the same device); returns what the phone printed.
        protected string StartApp()
        {
            DeviceServices.Start();
            App.IsDonViDoVe = false; // static: unset at each start of the app
            Phone.Loop.Crashes.Clear();
            return Printed(() => Screen = Phone.Run(() => new App(new DeviceServices()).SendStart()));
        }

        // What the phone prints (toasts, pushes, opened links and documents) while the action runs.
        protected static string Printed(Action act)
        {
            var old = Console.Out;
            var w = new StringWriter();
            Console.SetOut(w);
            try { act(); } finally { Console.SetOut(old); }
            return w.ToString();
        }

        // The phone's device id, which the app sends as its Imei.
        protected static string DeviceId => new DeviceServices().GetIdentifier().GetAwaiter().GetResult();

        // Taps the first thing on the screen that shows this text.
        protected string Tap(string text) => Screen = Phone.Tap(text);

        // Verifies the phone through a gated home tile ("Lấy số": on to the queue screen) and the code the server keeps; returns the screen after.
        protected string LogIn(string phone, string tile = "Lấy số")
        {
            Tap(tile);
            Phone.Type("Nhập số điện thoại", phone);
            Tap("Nhận mã xác thực");
            Phone.Type("Mã xác thực", Store.Otp[phone].Code);
            return Tap("Xác nhận");
        }
    }
}
