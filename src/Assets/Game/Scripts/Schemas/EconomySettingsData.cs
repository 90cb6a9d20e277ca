/*
 * ScriptableObject grouping economy entries, in-game drop chests, free chest, survey reward and
 * three continue-offer lists. The lists start empty and the single objects start null.
 */
using System.Collections.Generic;
using UnityEngine;

public class EconomySettingsData : ScriptableObject
{
    public List<EconomyEntity>               m_arrEconomyEntity = new List<EconomyEntity>();
    public List<IngameDropRewardChest>       m_arrIngameDropRewards = new List<IngameDropRewardChest>();    

    public FreeChest                         m_pFreeChestSettings = null;

    public SurveyEntity                      m_pSurveyEntity = null;

    public List<ContinueEntity>              m_arrNormalContinueEntities = new List<ContinueEntity>();
    public List<ContinueEntity>              m_arrTimedPacmanHasNoLivesContinueEntities = new List<ContinueEntity>();
    public List<ContinueEntity>              m_arrTimedPacmanHasLivesContinueEntities = new List<ContinueEntity>();
}
