// Stand-in for Unity's DownloadHandler: holds the body a UnityWebRequest received.
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text
        {
            // This stub always decodes as UTF-8, while Unity takes the charset from the
            // Content-Type header.
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }
    }
}
