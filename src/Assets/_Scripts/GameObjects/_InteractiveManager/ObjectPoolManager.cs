/*
 * Instantiate returns the most recently freed object of the same prefab after reactivating it, or
 * else creates a new child of this transform and records its prefab. Destroy deactivates a
 * recorded object and adds it to its prefab's free list; an object not made here is really
 * destroyed. The two dictionaries are the only shared state.
 */
using System.Collections.Generic;
using UnityEngine;

// Makes the level's interactive objects: a destroyed object is kept aside, inactive, and handed out again for the same prefab
public class ObjectPoolManager : MonoBehaviour
{
   private Dictionary<GameObject, List<GameObject>> m_freeObjectsPerPrefab = new Dictionary<GameObject, List<GameObject>>();
   /// <summary>
   /// Filled only for objects created here and never cleared, so a pooled object keeps its prefab
   /// through every reuse.
   /// </summary>
   private Dictionary<GameObject, GameObject> m_prefabPerObject = new Dictionary<GameObject, GameObject>();

   public GameObject Instantiate(GameObject pPrefab)
   {
      List<GameObject> arrFreeObjects;
      if(m_freeObjectsPerPrefab.TryGetValue(pPrefab, out arrFreeObjects) && arrFreeObjects.Count > 0)
      {
         GameObject pFreeObject = arrFreeObjects[arrFreeObjects.Count - 1];
         arrFreeObjects.RemoveAt(arrFreeObjects.Count - 1);
         pFreeObject.SetActive(true);
         return pFreeObject;
      }

      GameObject pNewObject = Object.Instantiate(pPrefab, transform);
      m_prefabPerObject[pNewObject] = pPrefab;
      return pNewObject;
   }

   public void Destroy(GameObject pObject)
   {
      GameObject pPrefab;
      if(!m_prefabPerObject.TryGetValue(pObject, out pPrefab))
      {
         Object.Destroy(pObject);
         return;
      }

      pObject.SetActive(false);
      if(!m_freeObjectsPerPrefab.ContainsKey(pPrefab))
      {
         m_freeObjectsPerPrefab[pPrefab] = new List<GameObject>();
      }
      m_freeObjectsPerPrefab[pPrefab].Add(pObject);
   }
}
