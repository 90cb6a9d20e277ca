/*
 * A regular pellet coloured from the stage's pellet colours. When Pac-Man touches it, it passes
 * its parent map cell to the level manager as eaten, flags itself for removal and returns true.
 */
using UnityEngine;

public class Pellet : InteractiveObject
{
    public SpriteRenderer spriteRenderer;

    //-----------------------------------
    // PUBLIC MEMBER FUNCTIONS
    //-----------------------------------
    public override void Init(EInteractiveObjectType eInteractiveObjectType)
    {
        base.Init(eInteractiveObjectType);

        // The colour is read from the current stage's maze data at Init, so it follows the stage
        // being played.
        spriteRenderer.color = Logics.GetGameplayDataManager().GetStageMazeData().m_pPelletsColors.m_pPelletColor;
        spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_DEFAULT_INTERACTIVE_OBJECT);
    }

    public override bool OnCollidedWithPacman()
    {
        base.OnCollidedWithPacman();
        LogicsManager.Instance.GetLogics().pLevelManager.OnPelletEaten(parentMapCellId);
        this.markedToDestroy = true;

        return true;
    }
}
