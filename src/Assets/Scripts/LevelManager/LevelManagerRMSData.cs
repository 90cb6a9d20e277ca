using UnityEngine;

/// <summary>
/// Serializable so Unity stores these fields, while HideInInspector keeps them out of the
/// inspector.
/// </summary>
[System.Serializable]
public class LevelManagerRMSData
{
  // Section to remember
  [HideInInspector]  public bool  m_gameIsInPause;

  // Section to remember for calculating score
  [HideInInspector]  public int   m_crtLevelRound;
  [HideInInspector]  public int   m_crtRoundScore;

  // Section to remember for showing stats at the end of the level
  [HideInInspector]  public int   m_totalNumOfPelletsToEat;
  [HideInInspector]  public int   m_crtNumOfPelletsEaten;
  [HideInInspector]  public int   m_numberOfGhostKilled;
  [HideInInspector]  public float m_lastStepTime;

  // Pacman states
  [HideInInspector]  public bool  m_pacmanShowed;
  [HideInInspector]  public float m_blueTimeTimer                = -1;


}
