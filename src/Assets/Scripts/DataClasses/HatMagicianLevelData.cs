using UnityEngine;

/// <summary>
/// Level entry for the magician hat. Its gameplay getters return 0 for all of these values unless
/// the magician is the round's selected hat.
/// </summary>
[System.Serializable]
public class HatMagicianLevelData : HatBaseLevelData
{
    // max number of spells that pacman can stack
    [Tooltip("max number of spells that pacman can stack")]
    public int m_nMaxSpellsToStack = 10;
    // max tiles distance between pacman and the target
    [Tooltip("max tiles distance between pacman and the target")]
    public int m_nSpeelMaxTilesDistanceToTarget = 999;
	
	// if spell kill a ghost, the player gets m_nScorePerGhostKilledWithSpell points
    [Tooltip("if spell kill a ghost, the player gets m_nScorePerGhostKilledWithSpell points")]
    public int m_nScorePerGhostKilledWithSpell;
    // speel's speed
    [Tooltip("speel's speed")]
    public float m_fMagicianSpellSpeed = 1.0f;
}
