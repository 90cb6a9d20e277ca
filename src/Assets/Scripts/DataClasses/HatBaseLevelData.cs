/*
 * Base level data asset shared by every hat, holding the pellet count needed for a charge.
 */
using UnityEngine;

[System.Serializable]
public class HatBaseLevelData : ScriptableObject
{
    public int m_nNumberOfPelletsToEatToCharge = 999;
}
