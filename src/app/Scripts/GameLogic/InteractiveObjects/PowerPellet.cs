/*
 * A power pellet coloured from the stage's power pellet colour. When Pac-Man touches it, it passes
 * its parent map cell to the level manager, flags itself for removal and returns true.
 */
using UnityEngine;

public class PowerPellet : InteractiveObject
{
    public SpriteRenderer spriteRenderer;

    //-----------------------------------
    // PUBLIC MEMBER FUNCTIONS
    //-----------------------------------
    public override void Init(EInteractiveObjectType eInteractiveObjectType)
    {
        base.Init(eInteractiveObjectType);

        spriteRenderer.color = Logics.GetGameplayDataManager().GetStageMazeData().m_pPelletsColors.m_pPowerPelletColor;
        spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_DEFAULT_INTERACTIVE_OBJECT);
    }

    public override bool OnCollidedWithPacman()
    {
        base.OnCollidedWithPacman();
        // Reports the eaten power pellet by its parent map cell before the object is flagged for
        // removal.
        LogicsManager.Instance.GetLogics().pLevelManager.OnPowerPelletEaten(parentMapCellId);
        this.markedToDestroy = true;

        return true;
    }
}
