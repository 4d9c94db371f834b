/*
 * Two platform contracts: compress a video between two paths, reporting success, and pick several
 * files of a LoaiFile kind under a size limit.
 */
using System.Collections.Generic;
using VelvoMex.Models;
using System.Threading.Tasks;

namespace VelvoMex.Dependencys
{
    public interface IMobileFeature
    {
        Task<bool> CompressVideo(string inputPath, string outputPath);
    }

    public interface IMultiFilePicker
    {
        Task<List<FilePickerModel>> PickMultiImage(LoaiFile loaiFile, long maxSize);
    }
}
