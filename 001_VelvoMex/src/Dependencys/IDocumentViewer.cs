/*
 * Contract to show a document from either a local file path or a URL.
 */
using Xamarin.Forms;

namespace VelvoMex.Dependencys
{
    public interface IDocumentViewer
    {
        void ShowDocumentFile(string filepath);

        void ShowOnlineFile(string url);
    }
}
