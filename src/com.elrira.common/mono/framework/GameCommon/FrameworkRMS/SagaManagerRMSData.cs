/*
 * Builds the starting saga save tree: one WorldRMSData per world in the global world list, each
 * holding one SagaMazeRMSData per saga maze of that world, with each index equal to its array
 * position. Init also creates and resets the last-clicked-level state. Because it reads
 * GlobalDataManager's world data, that data must be loaded before Init runs, and calling Init
 * again replaces all saved progress with fresh records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WorldRMSData
{
	[HideInInspector] public int m_nIdx = -1;
	[HideInInspector] public bool m_bUnlocked;
	[HideInInspector] public List<SagaMazeRMSData> m_SagaMazeRMSDataList;
}

[Serializable]
public class SagaManagerRMSData
{
	[HideInInspector] public List<WorldRMSData> m_WorldRMSDataList;
	[HideInInspector] public SagaLastClickedLevelStateRMSData m_pSagaLastClickedLevelStateRMSData;

	public void Init()
	{
		m_pSagaLastClickedLevelStateRMSData = new SagaLastClickedLevelStateRMSData();
		m_pSagaLastClickedLevelStateRMSData.Reset();

		m_WorldRMSDataList = new List<WorldRMSData>();
		for (int i = 0; i < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList.Length; ++i)
		{
			WorldRMSData pWorldRMSData = new WorldRMSData();
			pWorldRMSData.m_nIdx = i;
			pWorldRMSData.m_SagaMazeRMSDataList = new List<SagaMazeRMSData>();

			for (int j = 0; j < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[i].m_arrLevels.m_arrSagaMazeEntityList.Length; ++j)
			{
				SagaMazeRMSData pSagaMazeRMSData = new SagaMazeRMSData();
				pSagaMazeRMSData.m_nIdx = j;
				pWorldRMSData.m_SagaMazeRMSDataList.Add(pSagaMazeRMSData);
			}
			
			m_WorldRMSDataList.Add(pWorldRMSData);
		}
	}
}
