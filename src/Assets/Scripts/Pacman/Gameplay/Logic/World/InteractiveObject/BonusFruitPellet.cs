/*
 * A bonus fruit in the maze. Init takes the current fruit ID from the gameplay data, finds its
 * sprite in the per-type fruit list and sets the interactive-object draw order. When Pacman
 * collides with it, it spawns a fruit score popup at its position, reports its cell to the level
 * manager, marks itself for destruction and returns true.
 */
using UnityEngine;

public class BonusFruitPellet : InteractiveObject
{
	public SpriteRenderer spriteRenderer;

	public override void Init(EInteractiveObjectType eInteractiveObjectType)
	{
		base.Init(eInteractiveObjectType);
		EFruitIDs fruitID = Logics.GetGameplayDataManager().GetFruitID();
		FruitNameAndSpritePerTypedata container = Logics.GetGameplayDataManager().GetFruitsDataPerTypeList().Find(x => x.m_eFruitID == fruitID);
		spriteRenderer.sprite = container.m_pSprite;
		spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_DEFAULT_INTERACTIVE_OBJECT);
	}

	public override bool OnCollidedWithPacman()
	{
		base.OnCollidedWithPacman();

		Vector2 colliderPosition = transform.position;
		InteractiveScore.AddInteractiveScore(EInteractiveObjectType.INTERACTIVE_SCORE_FRUIT, Logics.GetGameplayDataManager().GetFruitScore(), colliderPosition);
		LogicsManager.Instance.GetLogics().pLevelManager.OnBonusFruitPelletEaten(parentMapCellId);
		markedToDestroy = true;
		return true;
	}
}
