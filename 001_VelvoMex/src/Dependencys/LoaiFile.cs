/*
 * Three file kinds, Image, File and All, which IMultiFilePicker.PickMultiImage takes as a filter.
 */
namespace VelvoMex.Dependencys
{
    public enum LoaiFile
    {
        Image,
        File,
        All
    }
}
