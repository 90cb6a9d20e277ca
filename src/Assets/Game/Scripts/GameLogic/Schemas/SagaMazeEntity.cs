/*
 * Saga level data: extends GameMazeEntity with hat unlock, tutorial type, drop rewards, score
 * chests and objectives.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SagaMazeEntity : GameMazeEntity
{
    public EHatType m_eHatToUnlock;
    public ETutorialType m_eTutorialType = ETutorialType.NONE;     //NONE is used for playing the maze without any tutorial step related

    public List<IngameDropRewardChest>  m_arrIngameDropRewards;

    [Space]
    public float m_fScoreChestsPercent;
    public ScoreChest[] m_arrScoreChests = null;

    [Space]
    public GameObjective[] m_arrGameObjectives;

    public SagaMazeEntity()
    {
        // Defaults used when created in code: full score-chest percent and objective slots, which
        // start as null references.
        m_fScoreChestsPercent = 100.0f;

        m_arrGameObjectives = new GameObjective[Globals.NO_OBJECTIVES];
        m_arrIngameDropRewards = new List<IngameDropRewardChest>();
    }

}
