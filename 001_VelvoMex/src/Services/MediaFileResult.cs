/*
 * A file result carrying both its path and its bytes.
 */
namespace VelvoMex.Services
{
    public class MediaFileResult
    {
        public string Path { get; set; }
        public byte[] DataArray { get; set; }
    }
}
