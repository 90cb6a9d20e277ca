/*
 * A serializable record holding an object counter, one InteractiveObjectRMSData entry per object,
 * and three integer lists named for fruit, moving fruit and moving bad fruit.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InteractiveManagerRMSData
{
	public int m_nObjectsCounter = 0;
	public List<InteractiveObjectRMSData> m_arrInteractiveObjectRMSData = new List<InteractiveObjectRMSData>();

	public List<int> m_numPelletsTriggerFruitList = new List<int>();
	public List<int> m_numPelletsTriggerMovingFruitList = new List<int>();
	public List<int> m_numPelletsTriggerMovingBadFruitList = new List<int>();
}
