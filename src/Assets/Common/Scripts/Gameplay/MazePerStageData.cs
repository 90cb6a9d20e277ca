/*
 * Settings for one stage of a progress: its maze and difficulty row, its timer and bonuses, the
 * ghost blue time, the nest exit and speed-up thresholds, the fire on/off times and when each
 * fruit kind appears.
 */
using UnityEngine;

[System.Serializable]
public class MazePerStageData
{
    [Header("Maze:")]
    public string m_szStageMazeName;                    // StageMazeData.m_szName
    public int m_nSpecialMazeStageNumber;               // from 1; only for ProgressInfoData.m_arrSpecialStagesMazes
    public int m_nDifficultyFromStage0To20;             // index in GlobalDifficultySettingsData.m_arrGlobalDifficultyFromStageData
    public EProgressCoffeeBreakTYPE m_eCoffeeBreakType;
    [Tooltip("seconds; > 0 makes the stage timed")]
    public float m_fTimerForTimedLevel;
    public int m_nBonusTimeValue;
    public int m_nBonusTimeBonusPerSecond;
    public int[] m_arrBonusLifeMinScore;

    [Header("Ghosts:")]
    [Tooltip("milliseconds; > 0 overwrites the blue time")]
    public int m_nOverwriteBlueTime;
    [Tooltip("the ghosts start in rest mode")]
    public bool m_bRestMode;
    [Tooltip("after a life is lost: pellets eaten for the i-th ghost of the exit order to leave the nest; at the last value the ghosts' own counters take over")]
    public int[] m_arrGhostsNestExitGlobalValues;
    /// <summary>
    /// Example: values of 20 here and 10 in the second flag make the ghosts speed up first with 20
    /// pellets left, then again with 10.
    /// </summary>
    public int m_nRemainingPelletsFirstDiffFlag;        // pellets left for the first ghost speed up
    public int m_nRemainingPelletsSecondDiffFlag;       // pellets left for the second ghost speed up

    /// <summary>
    /// A new entry starts at the static defaults, 3000 ms on and 2000 ms off; Unity keeps the
    /// stored values of entries already saved.
    /// </summary>
    [Header("Fires (milliseconds):")]
    public int m_nFireOnTime = FIRE_ON_TIMER();
    public int m_nFireOffTime = FIRE_OFF_TIMER();

    [Header("Fruits:")]
    public FruitData m_pFruitData;
    public int[] m_arrFruitShowAfterXEatenPellets;
    public FruitData m_pMovingFruitData;
    public int[] m_arrMovingFruitShowAfterXEatenPellets;
    public FruitData m_pMovingBadFruitData;
    public int[] m_arrMovingBadFruitShowAfterXEatenPellets;

    // default on/off fire times, in milliseconds
    public static int FIRE_ON_TIMER()
    {
        return 3000;
    }

    public static int FIRE_OFF_TIMER()
    {
        return 2000;
    }
}
