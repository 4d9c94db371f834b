/*
 * Contract mapping a directory name to a path, with a separate picture-directory method.
 */
namespace VelvoMex.Dependencys
{
    public interface ICreateDirectory
    {
        string DirectoryPath(string directoryName);
        string PictureDirectoryPath(string pictureDirectoryPath);
    }
}
