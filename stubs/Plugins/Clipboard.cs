// Stand-in for Plugin.Clipboard: the phone prints the copied text.
using System;

namespace Plugin.Clipboard
{
    public interface IClipboard
    {
        void SetText(string text);
    }

    public static class CrossClipboard
    {
        public static IClipboard Current { get; } = new Printed();

        class Printed : IClipboard
        {
            public void SetText(string text) => Console.WriteLine($"[clipboard] {text}");
        }
    }
}
