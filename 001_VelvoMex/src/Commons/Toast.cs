/*
 * Enum types whose type alone picks a Common.Toast overload and its colour.
 */
namespace VelvoMex.Commons
{
    public static class Toast
    {
        public enum ToastColor { Error }
    }

    public enum ToastMessageType { Info }

    public enum ToastType { Warning }
}
