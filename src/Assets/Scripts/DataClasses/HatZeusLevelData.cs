using UnityEngine;

/// <summary>
/// Level entry for Zeus. The stun time also fills the ability description, printed with one decimal
/// when it is not whole.
/// </summary>
[System.Serializable]
public class HatZeusLevelData : HatBaseLevelData
{
    // if pacman eats a ghost with stun effect,
	//     the player gets m_nScorePerGhostWithStunEffect points
    [Tooltip("if pacman eats a ghost with stun effect, the player gets m_nScorePerGhostWithParrotEffect points")]
    public int m_nScorePerGhostWithStunEffect;
	
	// stun effect time
    [Tooltip("stun effect time")]
    public float m_fStunEffectTime = 999.0f;
}
