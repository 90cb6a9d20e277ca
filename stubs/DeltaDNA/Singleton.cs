// Stand-in for the DeltaDNA SDK's Singleton<T>: Instance makes a GameObject with the component on first use.
using UnityEngine;

namespace DeltaDNA
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new GameObject("(singleton) " + typeof(T).ToString()).AddComponent<T>();
                }
                return s_instance;
            }
        }
    }
}
