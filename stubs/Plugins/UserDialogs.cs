// Stand-in for Acr.UserDialogs: the app only imports the namespace.
namespace Acr.UserDialogs
{
    internal static class UserDialogsNamespace { }
}
