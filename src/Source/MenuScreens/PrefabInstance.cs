using UnityEngine;

// Nested prefab holder: the prefab is instantiated under this object the first time its object is asked for
public class PrefabInstance : MonoBehaviour
{
    public GameObject prefab;

    [SerializeField]
    [HideInInspector]
    private GameObject m_pInstance = null;

    public GameObject GetObject(bool bRecreate = false)
    {
        if (bRecreate && m_pInstance != null)
        {
            Destroy(m_pInstance);
            m_pInstance = null;
        }

        if (m_pInstance == null && prefab != null)
        {
            m_pInstance = Instantiate(prefab, transform);
        }

        return m_pInstance;
    }
}
