/*
 * Serializable per-hat configuration: the hat type, the pellets granted on unlock, the tutorial,
 * the ordered per-level data assets and the inventory item that refills the hat.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HatData
{
    [Tooltip("hat type")] public EHatType m_eHatType;

    [Tooltip("When the player finds a hat in a maze, the hat should be partially charged with pellets")]
    public int                              m_nNbOfPelletsAfterUnlock;
    
    [Tooltip("hat tutorial type")] public ETutorialType m_eTutorialType;

    /// <summary>
    /// Indexed by unlocked hat level. HatsGlobalsData clamps that level to the last entry, so a
    /// player above the top configured level keeps reading the last entry.
    /// </summary>
    public List<HatBaseLevelData> m_HatLevelDataList;

    [Tooltip("the entity inventory to refill the hat")]
    public EEntityInventory m_eHatEntityInventory = EEntityInventory.NONE;
}
