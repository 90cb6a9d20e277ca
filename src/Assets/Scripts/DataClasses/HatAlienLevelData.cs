using UnityEngine;

/// <summary>
/// Level entry for the alien hat. The alien getters cast list entries to this type, so the alien
/// hat's list must hold only these.
/// </summary>
[System.Serializable]
public class HatAlienLevelData : HatBaseLevelData
{
    // score received per ghost killed by mine
    [Tooltip("score received per ghost killed by mine")]
    public int m_nScorePerGhostKilledByMine;
	
	// the mine stays on the maze for m_fMineActiveTime seconds, then disappears
	//     if no ghost or bad fruit walked on it
    [Tooltip("the mine stays on the maze for m_nMineActiveTime seconds, then disappears if no ghost or bad fruits walked on it")]
    public float m_fMineActiveTime = 999.0f;
}
