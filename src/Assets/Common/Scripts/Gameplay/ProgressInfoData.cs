/*
 * Asset describing one game progress (classic, saga or mazes) at one speed difficulty: its
 * identification, asset folders, lives and bonus life rule, the scores for pellets, ghosts and
 * bonuses, and the stage list with its loop point and special stages.
 */
using UnityEngine;

public class ProgressInfoData : ScriptableObject
{
    [Header("Info:")]
    public int m_nVersion;
    public EProgressInfoType m_eProgressInfoType;
    public string m_szMD5;
    public string m_szTriggerName;
    public ESpeedDifficultyID m_eSpeedDifficulty;
    public ETilsetMode m_eGlobalTilsetMode;

    [Header("Folders:")]
    public string m_szFolderObjects;
    public string m_szFolderFruits;
    public string m_szFolderPellets;
    public string m_szFolderPatterns;
    public string m_szFolderCoffeeBreak;

    [Header("Lives:")]
    public int m_nStartNumberOfLives;
    [Tooltip("score for a bonus life")]
    public int m_nBonusLifeMinScore;
    [Tooltip("a bonus life on every multiple of m_nBonusLifeMinScore, not only the first")]
    public bool m_bAddExtraLifeOnEveryMultiple;

    [Header("Scores:")]
    public PelletData m_pPelletSmallData;
    public PelletData m_pPelletPowerData;
    public PelletData m_pPelletFatData;
    public PelletData m_pPelletFastData;
    [Tooltip("score of the 1st, 2nd, 3rd... ghost eaten in one blue time")]
    public int[] m_arrGhostEatenScore;
    public int m_nBonusGhostRun;
    public int m_nBonusFruitRun;
    public int m_nBonusStageRun;
    public int m_nBonusExtraLife;
    public FruitData[] m_arrGlobalFruitArrayRandom;

    [Header("Stages:")]
    public int m_nNumberOfStages;
    [Tooltip("after the last stage of m_arrMazePerStage the stages loop from this one")]
    public int m_nMazePerStageLoopFromID;
    public MazePerStageData[] m_arrMazePerStage;
    [Tooltip("stages replaced by their m_nSpecialMazeStageNumber (from 1)")]
    public MazePerStageData[] m_arrSpecialStagesMazes;
}
