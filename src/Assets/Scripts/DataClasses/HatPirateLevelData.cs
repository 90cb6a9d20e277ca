using UnityEngine;

/// <summary>
/// Level entry for the pirate hat. The freeze time also fills the ability description, even when
/// the pirate is not selected. The other values read as 0 unless it is.
/// </summary>
[System.Serializable]
public class HatPirateLevelData : HatBaseLevelData
{
	// if pacman eats a ghost while she's under the parrot,
	//     the player gets m_nScorePerGhostWithParrotEffect points
    [Tooltip("if pacman eats a ghost while she's under the parrot, the player gets m_nScorePerGhostWithParrotEffect points")]
    public int m_nScorePerGhostWithParrotEffect;
	
	// if a ghost walks on a parrot, the parrot attacks her:
	//     the ghost turns blue and freezes for m_fParrotFreezeEffectTime seconds
    [Tooltip("if a ghost walks on a parrot, the parrot attacks her: the ghost turns blue and freezes for m_nParrotFreezeEffectTime seconds")]
    public float m_fParrotFreezeEffectTime = 999.0f;
	
	// the parrot stays on the maze for m_fParrotActiveTime seconds, then disappears
	//     if no ghost walked on it
    [Tooltip("the parrot stays on the maze for m_nParrotActiveTime seconds, then disappears if no ghost walked on it")]
    public float m_fParrotActiveTime = 999.0f;
}
