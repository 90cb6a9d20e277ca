/*
 * Colours the nest door sprite from the stage maze palette entry tagged NEST_DOOR and draws it
 * below units; it adds no update or collision behaviour of its own.
 */
using UnityEngine;

public class NestDoor : InteractiveObject
{
    public SpriteRenderer spriteRenderer;

    //-----------------------------------
    // PUBLIC MEMBER FUNCTIONS
    //-----------------------------------
    public override void Init(EInteractiveObjectType eInteractiveObjectType)
    {
        base.Init(eInteractiveObjectType);

        StageMazeColorData pRainbowColors =
            Logics.GetGameplayDataManager().GetStageMazeData().m_arrNormalColorsList.Find(el => el.m_eVisualTileColorType == EVisualTileColorType.NEST_DOOR);
        spriteRenderer.color = pRainbowColors.m_pColor32;
        spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_UNDER_UNITS);
    }
}
