/*
 * Two contracts: opening the app's settings screen and returning the package name.
 */
namespace VelvoMex.Dependencys
{
    public interface IOpenAppSetting
    {
        void OpenAppSettings();
    }

    public interface IPackageName
    {
        string PackageName();
    }
}
