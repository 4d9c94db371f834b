using System.Collections.Generic;
using System.Threading.Tasks;

namespace VelvoMex.Services
{
    /// <summary>
    /// Base interface for selecting a multi photo from a devices picker.
    /// </summary>
    public interface IMultiMediaPickerService
    {
        /// <summary>
        /// Selecting multi photos from a devices picker.
        /// </summary>
        /// <returns>A list of MediaFile</returns>
        Task<IList<MediaFileResult>> PickPhotosAsync();

        /// <summary>
        /// Selecting multi videos from a devices picker.
        /// </summary>
        /// <returns>A list of MediaFile</returns>
        Task<IList<MediaFileResult>> PickVideosAsync();

        void Clean();
    }

    /// <summary>
    /// Marks whether a picked item is a photo or a video; other media kinds need a new member.
    /// </summary>
    public enum MediaFileType
    {
        Image,
        Video

    }
}
