/*
 * Inspector data that pairs enum values with sprites. GoalSpriteAssoc.GetSprite picks the goal
 * sprite for a game objective, and HatSpriteAssoc and ChestsSpriteAssoc pair hat and chest types
 * with sprites and a colour.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine.SocialPlatforms;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GoalSpriteAssoc
{
   
    public EGameGoalType m_eType;
	public List<Sprite>	m_arrSprite;
    public static Sprite GetSprite(GameObjective pGameObjective)    // static function
    {
        Sprite spriteGoal = null;
        // An entry for the objective's type must exist in goalSpriteMenuAssocList and hold at
        // least one sprite.
        GoalSpriteAssoc spriteAssoc = GlobalDataManager.Instance.goalSpriteMenuAssocList.Find(el => el.m_eType == pGameObjective.m_eType);
        int nSprite = 0;
        // Ghost IDs map to sprite slots: BLINKY 0, PINKY 1, INKY 2, CLYDE 3, and any other ID uses
        // 0.
        switch (pGameObjective.m_eGhostID)
        {
            case EGhostID.BLINKY:
                nSprite = 0;
                break;
            case EGhostID.PINKY:
                nSprite = 1;
                break;
            case EGhostID.INKY:
                nSprite = 2;
                break;
            case EGhostID.CLYDE:
                nSprite = 3;
                break;
            default:
                nSprite = 0;
                break;
        }
        
        // For example, INKY with only two sprites gives index 2, which is out of range, so an
        // error is logged and sprite 0 is returned.
        if (nSprite >= spriteAssoc.m_arrSprite.Count)
        {
            Debug.LogError("sprite id:" + nSprite+ " error!!! - " + pGameObjective.m_eType.ToString() + " - " + pGameObjective.m_eGhostID.ToString());
            nSprite = 0;
        }
        spriteGoal = spriteAssoc.m_arrSprite[ nSprite ];

        return spriteGoal;
    }

}

public class UISpriteObjTypeAssoc
{
}


[System.Serializable]
public class HatSpriteAssoc
{
    public EHatType m_eType;
    public Sprite m_Sprite;
    public Sprite m_SpriteFuel;
    public Color m_pColor;
}

[System.Serializable]
public class ChestsSpriteAssoc
{
    public EChestType m_eType;
    public Sprite m_SpriteBottom;
    public Sprite m_SpriteTopClosed;
    public Sprite m_SpriteTopOpened;
    /// <summary>
    /// Defaults to -1; ChestUI compares it with the chest index only for SCORE chests.
    /// </summary>
    public int m_nChestIndex = -1;
}
