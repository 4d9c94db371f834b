/*
 * Describes one chosen file by name, type and path, and can also carry its raw bytes in DataArray.
 */
namespace VelvoMex.Models
{
    public class FilePickerModel
    {
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string FilePath { get; set; }
        public bool IsFile { get; set; }
        public byte[] DataArray { get; set; }
    }

}
