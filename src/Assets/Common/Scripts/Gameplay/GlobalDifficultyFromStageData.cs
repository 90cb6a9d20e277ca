/*
 * Stage difficulty tuning that a stage picks by its difficulty index: base speeds in tiles per
 * second, the ghosts' rest/attack timing, nest exits and speed-ups, the pellet movement delay and
 * the blue time for each speed difficulty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GlobalDifficultyFromStageData
{
    [Header("Speeds (tiles per second):")]
    public float m_fPacmanSpeedNormal;
    public float m_fPacmanSpeedEnergized;
    public float m_fGhostSpeedNormal;
    public float m_fGhostSpeedFrightened;
    public float m_fGhostSpeedOnASpeedSlowTile;
    public float m_fGhostSpeedOnASpeedUpTile;

    [Header("Ghosts:")]
    [Tooltip("seconds of each rest/attack period in turn, the first one rest if MazePerStageData.m_bRestMode; after the last the mode stays")]
    public float[] m_arrGhostsAttackSequence;
    public List<GhostNestExitPelletsCounterData> m_arrGhostNestExitPelletsCounterList = new List<GhostNestExitPelletsCounterData>();
    [Tooltip("seconds without eating after which the next ghost leaves the nest")]
    public float m_fNestExitNoEatTime;
    public List<GhostSpeedUpNotEatenPelletsCounterData> m_arrGhostSpeedUpNotEatenPelletsCounterList = new List<GhostSpeedUpNotEatenPelletsCounterData>();

    [Header("Movement delay:")]
    [Tooltip("a pellet freezes pacman (m_nMovementDelay + 1) * etalon / 2 seconds")]
    public float m_fPositiveMovementDelayEtalon;
    public float m_fNegativeMovementDelayPacmanSpeedNormalMultiplicator = 1f;
    public float m_fNegativeMovementDelayPacmanSpeedEnergizedMultiplicator = 1f;

    [Header("Blue time per speed difficulty:")]
    public List<SpeedDifficultySpecific> m_arrSpeedDifficultySpecificList = new List<SpeedDifficultySpecific>();
}
