/*
 * Per-world data: sprites, unlock requirement, level list asset and chest rewards, referenced by
 * WorldListData.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldEntity 
{
    public EWorldItemType m_eItemType;
    public Sprite m_pImgItemColored = null;
    public Sprite m_pImgItemForGate = null;
    public Sprite m_pImgItemForLevelBtn = null;
    public int m_nNoPrevWorldItemsNeededToUnlock;
    public SagaMazesListData m_arrLevels = null;
    /// <summary>
    /// The explicit size plus initializer only compiles if Globals.NO_CHESTS_SCORE is a constant
    /// equal to 3.
    /// </summary>
    public ScoreChest[] m_arrScoreChests = new ScoreChest[Globals.NO_CHESTS_SCORE] { new ScoreChest(), new ScoreChest(), new ScoreChest() };
    public EpicChest m_pEpicChest = new EpicChest();
}
