// Stand-in for Plugin.Clipboard: keeps the copied text.
namespace Plugin.Clipboard
{
    public interface IClipboard
    {
        void SetText(string text);
        string GetText();
    }

    public static class CrossClipboard
    {
        public static IClipboard Current { get; } = new Memory();

        class Memory : IClipboard
        {
            string _text;
            public void SetText(string text) => _text = text;
            public string GetText() => _text;
        }
    }
}
