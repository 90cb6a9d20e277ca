/*
 * Inspector-set tier pairing a stage threshold with a chest. For example, a threshold of -1 starts
 * play at stage 0, and any threshold of 255 or more caps the start at 255.
 */
using UnityEngine;
using System;

[Serializable]
public class ClassicTierData
{
    [Tooltip("stage to complete for receive the tier's chest (starting from 0) - (-1 => receive chest first time user play classic)")]
    public int m_nStageToComplete = -1;
    public ClassicTierChest m_pClassicTierChest = new ClassicTierChest();

    public bool IsUnlocked()
    {
        return PlayerProgressManager.nClassicBiggestStageCompleted >= m_nStageToComplete;
    }

    public int StartFromStage()
    {
        if (m_nStageToComplete >= 255) return 255;
        return m_nStageToComplete + 1;
    }
}
