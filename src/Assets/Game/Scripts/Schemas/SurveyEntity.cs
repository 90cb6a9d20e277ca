/*
 * Survey reward data: an item and amount granted, plus chapter and level trigger pairs that
 * default to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SurveyTrigger
{
    public int m_nChapterIdTrigger = 0;
    public int m_nLevelIdTrigger = 0;
}
[Serializable]
public class SurveyEntity
{
    public EEntityInventory m_eReceivedItemType = EEntityInventory.NONE;
    public int m_nReceivedItemAmount = 0;
    /// <summary>
    /// Has no initializer, so it is null unless serialized data fills it.
    /// </summary>
    public List<SurveyTrigger> m_arrTriggers;
}
