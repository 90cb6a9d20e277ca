using UnityEngine;

/// <summary>
/// Global tuning asset that GameplayDataManager reads through
/// GlobalDataManager.gameplayGlobalsData.
/// </summary>
public class GameplayGlobalsData : ScriptableObject
{
    [Header("Ghosts:")]
    public EGhostID[] m_arrGhostsOrderOfNestExit;
    public Color m_pGhostsScoreColor = Color.white;
    public float m_fGhostsAnimFramesTime;                   // seconds per animation frame
    /// <summary>
    /// Also the time the eaten ghost's score stays on screen.
    /// </summary>
    public float m_fGhostDyingFreezeTime;                   // seconds the game freezes when a ghost is eaten
    /// <summary>
    /// Scaled at runtime by the current blue time over the SPEED_ORIGINAL blue time.
    /// </summary>
    public float m_fGhostTimeBlinkInBlueTime;               // seconds of blinking at the end of the original blue time
    public float m_fGhostSpeedBumpSpeedMultiplier = 1f;
    public float m_fGhostSpeedHighSpeedMultiplier = 1f;
    public float m_fGhostUsingVortexTotalTime;

    [Header("Pacman:")]
    public float m_fPacManAnimFramesTime;                   // seconds per animation frame
    public float m_fPacmanDyingFreezeTime;
    public float m_fPacmanSpeedBumpSpeedMultiplier = 1f;
    public float m_fPacmanSpeedHighSpeedMultiplier = 1f;
    public float m_fPacmanUsingPortalTotalTime;
    public float m_fCorneringOffsetFromCenter;              // tiles from the center where a turn is still accepted
    public float m_fTunnelLength;                           // tiles beyond the maze edge before wrapping

    [Header("Fruits:")]
    public Color m_pFruitsScoreColor = Color.white;
    public int m_nMaxNbOfFruitsShowOnUI = 1;
    public float m_fFruitsScoreTimeToShow;
    public float m_fMovingFruitsSpeedMultiplier = 1f;
    public float m_fMovingBadFruitsSpeedMultiplier = 1f;
    public float m_fMovingBadFruitsEffectTime;              // seconds pacman stays sick
    public float m_fDropRewardTimeToShow;

    [Header("Fires:")]
    public float m_fMovingFireSpeedMultiplier = 1f;
    public int m_nGhostBlueFromFireScore;
    public float m_fGhostBlueFromFireTime;
    public float m_fFireReadyTimeUntilOn;                   // seconds before switching on when an on/off fire shows READY

    [Header("Clear stage:")]
    public float m_fFreezeTimeAfterClearStageBeforeBlink;
    public int m_nNbOfBlinksOnClearStage;
    public float m_fBlinkTimeOnClearStage;
    public float m_fBlinkPauseTimeOnClearStage;

    [Header("Timed levels:")]
    public float m_fPointsPerSecondsForTimedLevel;

    [Header("Tutorial:")]
    public float m_fTutorialSwipeHintTime;
    public float m_fTutorialEatAllTime;
    public float m_fTunnelHintDisplayTimer;
    public int m_nNbOfPowerPelletsForHint;

    /// <summary>
    /// Holds both the per-speed settings and the per-stage difficulty tables that
    /// GameplayDataManager indexes.
    /// </summary>
    [Header("Difficulty:")]
    public GlobalDifficultySettingsData m_pGlobalDifficultySettingsData;
}
