// Stand-in for the Flurry plugin's MonoSingleton<T>: Instance makes a GameObject with the component on first use.
using UnityEngine;

namespace Analytics
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return s_instance;
            }
        }
    }
}
