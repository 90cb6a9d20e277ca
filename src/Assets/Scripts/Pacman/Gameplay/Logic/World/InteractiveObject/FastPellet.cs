/*
 * A fast pellet. Init tints it with the stage's fast-pellet colour and sets the interactive-object
 * draw order. Eating it reports its cell to OnFastPelletEaten on the level manager, marks it for
 * destruction and returns true.
 */
using UnityEngine;

public class FastPellet : InteractiveObject
{
	public SpriteRenderer spriteRenderer;

	public override void Init(EInteractiveObjectType eInteractiveObjectType)
	{
		base.Init(eInteractiveObjectType);
		spriteRenderer.color = Logics.GetGameplayDataManager().GetStageMazeData().m_pPelletsColors.m_pFastPelletColor;
		spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_DEFAULT_INTERACTIVE_OBJECT);
	}
	public override bool OnCollidedWithPacman()
	{
		base.OnCollidedWithPacman();

		LogicsManager.Instance.GetLogics().pLevelManager.OnFastPelletEaten(parentMapCellId);
		markedToDestroy = true;
		return true;
	}
}
