/*
 * Answers saga-mode progress questions by combining the persisted world and maze data, reached
 * through PlayerProgressManager.sagaManagerRMSData, with the static world list from
 * GlobalDataManager. Unlocking is chained: world 0 and its first maze are always open, a later
 * world opens once enough mazes of the previous world have a completed first objective, and a maze
 * opens when the maze before it is completed, with index 0 looking back to the previous world's
 * last maze. Score-chest methods scale each chest's score by the level's percentage, and
 * GetScoreChestGifts also draws rewards through SlotMachine and reports statistics. GetLevelId
 * turns a world and level pair into a running one-based number across worlds.
 */
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------
[System.Serializable]
public class SagaManager
{
	// INSTANCES
	[HideInInspector]
	private static SagaManager s_instance = new SagaManager();
	/// <summary>
	/// The single instance is created when the type is initialised and is returned unchanged.
	/// </summary>
	public static SagaManager Instance
	{
		get { return s_instance; }
	}

	// ATTRIBUTES
	public static SagaManagerRMSData sagaManagerRMSData
	{
		// Holds no data of its own; reads and writes go straight to PlayerProgressManager's copy.
		get { return PlayerProgressManager.sagaManagerRMSData; }
		set { PlayerProgressManager.sagaManagerRMSData = value; }
	}

	//-------------------------------------------------------------------
	public static SagaMazeRMSData GetSagaMazeRMS(int worldIndex, int levelIndex)
	{
		// Any out-of-range world or level returns null instead of throwing, so callers must test
		// the result.
		if ((worldIndex < 0) || (levelIndex < 0) ||
			(worldIndex >= sagaManagerRMSData.m_WorldRMSDataList.Count) ||
			(levelIndex >= sagaManagerRMSData.m_WorldRMSDataList[worldIndex].m_SagaMazeRMSDataList.Count))
			return null;

		return sagaManagerRMSData.m_WorldRMSDataList[worldIndex].m_SagaMazeRMSDataList[levelIndex];
	}

	//-------------------------------------------------------------------
	public bool IsWorldUnlocked(int worldIndex)
	{
		// World 0 is open without consulting saved data; other worlds read the stored flag, and
		// false is returned when no data is loaded.
		if (worldIndex == 0)
			return true;

		if ((sagaManagerRMSData != null) && (sagaManagerRMSData != null))
			return sagaManagerRMSData.m_WorldRMSDataList[worldIndex].m_bUnlocked;

		return false;
	}

	//-------------------------------------------------------------------
	public void CheckWorldUnlocked(int worldIndex)
	{
		// An unlocked world stays unlocked, so the check and the gate statistic run only on the
		// transition.
		if (sagaManagerRMSData.m_WorldRMSDataList[worldIndex].m_bUnlocked)
			return;

		// Compares the previous world's mazes with a completed first objective against the
		// requirement; 12 of 15 against a need of 10 unlocks the world.
		if (GetPrevWorldItemsCollected(worldIndex) >=
			GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_nNoPrevWorldItemsNeededToUnlock)
		{
			sagaManagerRMSData.m_WorldRMSDataList[worldIndex].m_bUnlocked = true;
			Statistics.OnEventGateStatus(worldIndex);
		}
	}

	//-------------------------------------------------------------------
	public int GetPrevWorldItemsCollected(int worldIndex)
	{
		// World 0 has no previous world, so nothing counts.
		if (worldIndex == 0)
			return 0;

		int nRes = 0;
		WorldRMSData pPrevWorldRMSData = sagaManagerRMSData.m_WorldRMSDataList[worldIndex - 1];
		for (int i = 0; i < pPrevWorldRMSData.m_SagaMazeRMSDataList.Count; i++)
		{
			// A maze counts when its first objective counter is above zero.
			if (pPrevWorldRMSData.m_SagaMazeRMSDataList[i].m_arrGameObjectivesCompleted[0] > 0)
				++nRes;
		}

		return nRes;
	}

	//-------------------------------------------------------------------
	public bool IsMazeUnlocked(int worldIndex, int levelIndex)
	{
		if ((worldIndex == 0) && (levelIndex == 0))
			return true;

		if (IsWorldUnlocked(worldIndex) == false)
			return false;

		// Level 0 here implies worldIndex above 0, because (0, 0) already returned, so the
		// previous world's last maze gates it.
		if (levelIndex == 0)
		{
			int nPrevNoMazes = sagaManagerRMSData.m_WorldRMSDataList[worldIndex - 1].m_SagaMazeRMSDataList.Count;
			if (sagaManagerRMSData.m_WorldRMSDataList[worldIndex - 1].m_SagaMazeRMSDataList[nPrevNoMazes - 1].m_bIsMazeCompleted)
				return true;
		}
		else
		{
			if (sagaManagerRMSData.m_WorldRMSDataList[worldIndex].m_SagaMazeRMSDataList[levelIndex - 1].m_bIsMazeCompleted)
				return true;
		}

		return false;
	}

	//-------------------------------------------------------------------
	public bool IsMazeCompleted(int worldIndex, int levelIndex)
	{
		return sagaManagerRMSData.m_WorldRMSDataList[worldIndex].m_SagaMazeRMSDataList[levelIndex].m_bIsMazeCompleted;
	}

	//-------------------------------------------------------------------
	public void SetSagaLastClickedLevelStateRMSData(int worldIndex, int levelIndex)
	{
		SagaMazeRMSData sagaMazeRMS = GetSagaMazeRMS(worldIndex, levelIndex);
		if (sagaMazeRMS == null)
		{
			// Invalid indices clear the stored last-clicked state rather than keeping stale
			// values.
			sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.Reset();
			return;
		}

		sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nWorldIdx = worldIndex;
		sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLevelIdx = levelIndex;
		sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nNoSagaMazeObjectiveCompleted = GetNoSagaMazeObjectiveCompleted(worldIndex, levelIndex);
		// Records the newest unlocked world, then the last unlocked maze within it.
		sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastUnlockedWordIdx = GetLastUnlockedWordIndex();
		sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastWordIdxWithLevelsUnlocked = sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastUnlockedWordIdx;
		sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastUnlockedLevelId = GetLastUnlockedLevelId(sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastWordIdxWithLevelsUnlocked);

		// If the newest unlocked world has no reachable maze yet (-1), steps back one world and
		// takes its last unlocked maze; e.g. world 3 open but its first maze locked gives world
		// 2's last unlocked maze.
		if (
			(sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastUnlockedLevelId == -1)
			&& (sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastWordIdxWithLevelsUnlocked > 0)
		)
		{
			sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastWordIdxWithLevelsUnlocked--;
			sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastUnlockedLevelId = GetLastUnlockedLevelId(sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastWordIdxWithLevelsUnlocked);
		}
	}

	//-------------------------------------------------------------------
	public uint GetNoSagaMazeObjectiveCompleted(int worldIndex, int levelIndex)
	{
		SagaMazeRMSData sagaMazeRMS = GetSagaMazeRMS(worldIndex, levelIndex);
		if (sagaMazeRMS == null)
			return 0;

		// The first objective counter; invalid indices yield 0.
		return sagaManagerRMSData.m_WorldRMSDataList[worldIndex].m_SagaMazeRMSDataList[levelIndex].m_arrGameObjectivesCompleted[0];
	}

	//-------------------------------------------------------------------
	public ScoreChest[] GetScoreChests(int worldIndex, int levelIndex)
	{
		// Bounds are checked against the static world list, not the saved data; outside them the
		// result is null.
		if ((worldIndex < 0) || (worldIndex >= GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList.Length) ||
			(levelIndex < 0) || (levelIndex >= GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrLevels.m_arrSagaMazeEntityList.Length))
			return null;

		ScoreChest[] pRes = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrLevels.m_arrSagaMazeEntityList[levelIndex].m_arrScoreChests;
		// The level's own chests are used only when there are exactly NO_CHESTS_SCORE of them;
		// otherwise the world's chests apply.
		if ((pRes == null) || (pRes.Length != Globals.NO_CHESTS_SCORE))
			pRes = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrScoreChests;

		return pRes;
	}

	//-------------------------------------------------------------------
	public List<int> GetScoresForScoreChests(int worldIndex, int levelIndex)
	{
		ScoreChest[] arrScoreChests = GetScoreChests(worldIndex, levelIndex);
		if (arrScoreChests == null)
			return null;

		List<int> pRes = new List<int>();
		for (int i = 0; i < arrScoreChests.Length; i++)
		{
			// Threshold is chest score times percent over 100, truncated: 1000 at 75 gives 750.
			pRes.Add((int)(arrScoreChests[i].m_nScore * GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrLevels.m_arrSagaMazeEntityList[levelIndex].m_fScoreChestsPercent / 100f));
		}

		return pRes;
	}

	//-------------------------------------------------------------------
	public int GetScoreChestIndex(int worldIndex, int levelIndex, int nScore)
	{
		ScoreChest[] arrScoreChests = GetScoreChests(worldIndex, levelIndex);

		if ((arrScoreChests != null) && (arrScoreChests.Length == Globals.NO_CHESTS_SCORE))
		{
			// Scans from the highest chest down and returns the first threshold reached; -1 when
			// below all of them or when the chest count is wrong.
			for (int i = Globals.NO_CHESTS_SCORE - 1; i >= 0; i--)
			{
				if (nScore >= arrScoreChests[i].m_nScore * GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrLevels.m_arrSagaMazeEntityList[levelIndex].m_fScoreChestsPercent / 100f)
					return i;
			}
		}

		return -1;
	}

	//-------------------------------------------------------------------
	public ScoreChestResult GetScoreChestGifts(int worldIndex, int levelIndex, int nScore)
	{
		ScoreChestResult pScoreChestRes = new ScoreChestResult();
		pScoreChestRes.m_nChestIndex = -1;
		pScoreChestRes.m_arrChestGiftsList = null;
		pScoreChestRes.m_arrTotalByTypeGiftsList = null;

		ScoreChest[] arrScoreChests = GetScoreChests(worldIndex, levelIndex);
		if ((arrScoreChests != null) && (arrScoreChests.Length == Globals.NO_CHESTS_SCORE))
		{
			// The ascending scan keeps the last chest whose threshold is met and stops at the
			// first one missed; chests without slot machine settings are skipped without ending
			// the scan.
			for (int i = 0; i < Globals.NO_CHESTS_SCORE; i++)
			{
				if ((arrScoreChests[i] != null) && (arrScoreChests[i].m_pSlotMachineSettings != null))
				{
					if (nScore >= arrScoreChests[i].m_nScore * GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrLevels.m_arrSagaMazeEntityList[levelIndex].m_fScoreChestsPercent / 100f)
						pScoreChestRes.m_nChestIndex = i;
					else
						break;
				}
			}
		}

		if (pScoreChestRes.m_nChestIndex < 0)
			return pScoreChestRes;

		// If the draw yields null, the result keeps its chest index but both gift lists stay null.
		pScoreChestRes.m_arrChestGiftsList = SlotMachine.Extract(arrScoreChests[pScoreChestRes.m_nChestIndex].m_pSlotMachineSettings);
		if (pScoreChestRes.m_arrChestGiftsList == null)
			return pScoreChestRes;

		// Gift preprocessing runs between SetKeepAmountUpdate(true) and (false), with the product
		// type set to SCORE_CHEST_COLLECTED before the inventory event is sent.
		PlayerProgressManager.SetKeepAmountUpdate(true);

		Statistics.SetProductType(Statistics.EProductType.SCORE_CHEST_COLLECTED);
		pScoreChestRes.PreprocessTotalByTypeGifts(true);
		Statistics.OnEventInventoryAll(true);

		PlayerProgressManager.SetKeepAmountUpdate(false);

		Statistics.OnEventScoreChestCollected(pScoreChestRes);

		return pScoreChestRes;
	}

	//-------------------------------------------------------------------
	public int GetLastUnlockedWordIndex()
	{
		int nWorldIndex = 0;

		// Counts up through consecutive unlocked worlds and stops at the first locked one; the
		// result is at least 0.
		for (int i = 0; i < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList.Length; i++)
		{
			if (IsWorldUnlocked(i))
				nWorldIndex = i;
			else
				break;
		}

		return nWorldIndex;
	}

	//-------------------------------------------------------------------
	public int GetLastUnlockedLevelId(int nWorldIdx)
	{
		int nLevelId = -1;

		// Stops at the first locked maze, so -1 means even the world's first maze is locked.
		for (int i = 0; i < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldIdx].m_arrLevels.m_arrSagaMazeEntityList.Length; i++)
		{
			if (IsMazeUnlocked(nWorldIdx, i))
				nLevelId = i;
			else
				break;
		}

		return nLevelId;
	}

	//-------------------------------------------------------------------
	public int GetLevelId(int worldIndex, int levelIndex)
	{
		int nLevelId = -1;

		// Running id is levelIndex plus 1 plus the level counts of all earlier worlds; worlds of
		// 10 and 12 levels give world 2, level 3 the id 4 + 22 = 26. Negative indices or an
		// unknown world give -1, and a level past the world's end gives 0.
		if ((levelIndex >= 0) && (worldIndex >= 0) && (worldIndex < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList.Length))
		{
			nLevelId = 0;
			if (levelIndex < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrLevels.m_arrSagaMazeEntityList.Length)
			{
				nLevelId += levelIndex + 1;
				for (int i = 0; i < worldIndex; i++)
				{
					nLevelId += GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[i].m_arrLevels.m_arrSagaMazeEntityList.Length;
				}
			}
		}

		return nLevelId;
	}

	//-------------------------------------------------------------------
	public int GetLastUnlockedLevelId()
	{
		int nWorldIndex = 0;
		int nLevelIndex = 0;

		bool bExitLoops = false;
		// Walks every maze in world order until the first locked one and keeps the last unlocked
		// position, so the result is the running id of the furthest reachable maze.
		for (int i = 0; i < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList.Length; i++)
		{
			for (int j = 0; j < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[i].m_arrLevels.m_arrSagaMazeEntityList.Length; j++)
			{
				if (IsMazeUnlocked(i, j))
				{
					nWorldIndex = i;
					nLevelIndex = j;
				}
				else
					bExitLoops = true;

				if (bExitLoops)
					break;
			}

			if (bExitLoops)
				break;
		}

		return GetLevelId(nWorldIndex, nLevelIndex);
	}
}
