/*
 * Serializable record of the last saga position and unlock progress, where -1 is used as the empty
 * index value. Reset puts every field back to that empty state and zeroes the completed-objective
 * counter.
 */
using UnityEngine;
using System;

[Serializable]
public class SagaLastClickedLevelStateRMSData
{
	// --------------------------------------------------------------------------

	[HideInInspector] public int m_nWorldIdx = -1;
	/// <summary>
	/// Starts at 0 on construction, but Reset sets it to -1 like the other indices.
	/// </summary>
	[HideInInspector] public int m_nLevelIdx;
	[HideInInspector] public uint m_nNoSagaMazeObjectiveCompleted;

	[HideInInspector] public int m_nLastUnlockedWordIdx = -1;
	[HideInInspector] public int m_nLastWordIdxWithLevelsUnlocked = -1;
	[HideInInspector] public int m_nLastUnlockedLevelId = -1;

	// --------------------------------------------------------------------------

	public void Reset()
	{
		m_nWorldIdx = -1;
		m_nLevelIdx = -1;
		m_nNoSagaMazeObjectiveCompleted = 0;
		m_nLastUnlockedWordIdx = -1;
		m_nLastWordIdxWithLevelsUnlocked = -1;
		m_nLastUnlockedLevelId = -1;
		
	}
}
