/*
 * A fat pellet. Init tints it with the stage's fat-pellet colour and sets the interactive-object
 * draw order. Eating it reports its cell to OnFatPelletEaten on the level manager, marks it for
 * destruction and returns true.
 */
using UnityEngine;

public class FatPellet : InteractiveObject
{
	public SpriteRenderer spriteRenderer;

	public override void Init(EInteractiveObjectType eInteractiveObjectType)
	{
		base.Init(eInteractiveObjectType);
		spriteRenderer.color = Logics.GetGameplayDataManager().GetStageMazeData().m_pPelletsColors.m_pFatPelletColor;
		spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_DEFAULT_INTERACTIVE_OBJECT);
	}

	public override bool OnCollidedWithPacman()
	{
		base.OnCollidedWithPacman();
		
		LogicsManager.Instance.GetLogics().pLevelManager.OnFatPelletEaten(parentMapCellId);
		markedToDestroy = true;
		return true;
	}
}
