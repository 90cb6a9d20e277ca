/*
 * Gathers the saved records of the round, level, interactive objects, Pac-Man and ghosts into one
 * object that is written and read as a whole; IS_IN_GAMEPLAY decides whether they are refreshed on
 * save and restored on load.
 */
using UnityEngine;

// the game in progress, saved so that a relaunch can resume it
[System.Serializable]
public class GameplayRMSData
{
    [HideInInspector] public bool IS_IN_GAMEPLAY = false;
    [HideInInspector] public RoundStaticRMSData m_pRoundStaticRMSData = new RoundStaticRMSData();
    [HideInInspector] public LevelManagerRMSData m_pLevelManagerRMSData = new LevelManagerRMSData();
    [HideInInspector] public InteractiveManagerRMSData m_pInteractiveManagerRMSData = new InteractiveManagerRMSData();
    [HideInInspector] public PacManRMSData m_pPacManRMSData = new PacManRMSData();
    [HideInInspector] public GhostsManagerRMSData m_pGhostsManagerRMSData = new GhostsManagerRMSData();
}
