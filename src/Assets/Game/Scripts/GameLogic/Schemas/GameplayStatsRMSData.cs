/*
 * Counters that GameObjective reads through Logics.gameplayStatsRMSData, plus the hat used, which
 * is checked against hat-restricted objectives.
 */
using System;
using UnityEngine;

[Serializable]
public class GameplayStatsRMSData
{
    public EHatType m_eUsedHat;

    public int m_nEatenMovingFruits = 0;
    public int m_nEatenFruits = 0;
    public int m_nEatenBonusFruits = 0;
    public int m_nScore = 0;

    public int m_nEatenBlinkyGhosts = 0;
    public int m_nEatenPinkyGhosts = 0;
    public int m_nEatenInkyGhosts = 0;
    public int m_nEatenClydeGhosts = 0;
    public int m_nLostLives = 0;

    public int m_nEatenPellets = 0;
    public int m_nEatenPowerPellets = 0;
}
