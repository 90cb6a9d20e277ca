/*
 * ScriptableObject holding per-item inventory settings and per-tutorial entries; both lists start
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSettingsData : ScriptableObject
{
    public List<EntityInventorySettings>                       m_arrEntityInventorySettings = new List<EntityInventorySettings>();    
    public List<TutorialEntity>                                m_arrTutorialEntitySettings = new List<TutorialEntity>();
}
