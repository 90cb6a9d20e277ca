// Stand-in for Unity's UnityWebRequestAsyncOperation: what SendWebRequest returns; poll isDone each frame.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation
    {
        private readonly UnityWebRequest m_request;

        public bool isDone
        {
            get { return m_request.isDone; }
        }

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            m_request = request;
        }
    }
}
