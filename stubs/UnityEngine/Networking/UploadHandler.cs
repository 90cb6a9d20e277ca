// Stand-in for Unity's UploadHandler: the body a UnityWebRequest sends.
namespace UnityEngine.Networking
{
    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
    }
}
