/*
 * A collectible reward that plays a drop animation and then removes itself. The static
 * AddInteractiveDropReward maps an inventory item to its drop-reward object type, asks the
 * interactive manager to create it and places it. Init maps the type back to the inventory item to
 * pick the sprite, turns on needUpdate and plays "DropReward_Anim". StepUpdate then marks the
 * object for destruction once the normalized time of that animation passes 1.
 */
using UnityEngine;

public class DropReward : InteractiveObject
{
	public SpriteRenderer spriteRenderer;
	
	/// <summary>
	/// An inventory item with no matching case keeps the NULL type, and nothing is spawned for it.
	/// Nothing is spawned either when the global sprite list has no entry for the item.
	/// </summary>
	public static void AddInteractiveDropReward(EEntityInventory eEntityInventory, Vector2 pPosition)
	{
		EInteractiveObjectType eDropRewardType = EInteractiveObjectType.NULL;
		switch(eEntityInventory)
		{
			case EEntityInventory.DIAMONDS:
				eDropRewardType = EInteractiveObjectType.DROP_REWARD__DIAMOND;
				break;
			case EEntityInventory.STAMINA_SAGA:
				eDropRewardType = EInteractiveObjectType.DROP_REWARD__SAGA_STAMINA;
				break;
			case EEntityInventory.STAMINA_TOURNAMENT:
				eDropRewardType = EInteractiveObjectType.DROP_REWARD__TOURNAMENT_STAMINA;
				break;
			case EEntityInventory.MAGIC_DUST_PIRATE:
				eDropRewardType = EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_PIRATE;
				break;
			case EEntityInventory.MAGIC_DUST_ZEUS:
				eDropRewardType = EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_ZEUS;
				break;
			case EEntityInventory.MAGIC_DUST_MAGICIAN:
				eDropRewardType = EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_MAGICIAN;
				break;
			case EEntityInventory.MAGIC_DUST_ALIEN:
				eDropRewardType = EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_ALIEN;
				break;
			case EEntityInventory.QUARTERS:
				eDropRewardType = EInteractiveObjectType.DROP_REWARD__QUARTERS;
				break;
			case EEntityInventory.INGAME_LIFE:
				eDropRewardType = EInteractiveObjectType.DROP_REWARD__INGAME_LIFE;
				break;
		}
		EntityInventorySpritePerType container = GlobalDataManager.Instance.entityInventoryGameplaySpriteAssocList.Find(x => x.m_eEntityInventory == eEntityInventory);
		if(eDropRewardType != EInteractiveObjectType.NULL && container!=null)
		{
			DropReward dropReward = LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveObject(eDropRewardType, -1).GetComponent<DropReward>();
			if(dropReward)
			{
				// Placed one unit above the given point, so (3, 4) becomes (3, 5, 0).
				dropReward.transform.position = new Vector3(pPosition.x, pPosition.y+1, 0);
			}
		}
	}
	
	public override void Init(EInteractiveObjectType eInteractiveObjectType)
	{
		base.Init(eInteractiveObjectType);
		needUpdate = true;
		// This value is kept when the type matches no case, so an unmatched type looks up the
		// in-game life sprite.
		EEntityInventory eEntityInventory = EEntityInventory.INGAME_LIFE;
		switch(eInteractiveObjectType)
		{
			case EInteractiveObjectType.DROP_REWARD__DIAMOND:
				eEntityInventory = EEntityInventory.DIAMONDS;
				break;
			case EInteractiveObjectType.DROP_REWARD__SAGA_STAMINA:
				eEntityInventory = EEntityInventory.STAMINA_SAGA;
				break;
			case EInteractiveObjectType.DROP_REWARD__TOURNAMENT_STAMINA:
				eEntityInventory = EEntityInventory.STAMINA_TOURNAMENT;
				break;
			case EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_PIRATE:
				eEntityInventory = EEntityInventory.MAGIC_DUST_PIRATE;
				break;
			case EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_ZEUS:
				eEntityInventory = EEntityInventory.MAGIC_DUST_ZEUS;
				break;
			case EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_MAGICIAN:
				eEntityInventory = EEntityInventory.MAGIC_DUST_MAGICIAN;
				break;
			case EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_ALIEN:
				eEntityInventory = EEntityInventory.MAGIC_DUST_ALIEN;
				break;
			case EInteractiveObjectType.DROP_REWARD__QUARTERS:
				eEntityInventory = EEntityInventory.QUARTERS;
				break;
			case EInteractiveObjectType.DROP_REWARD__INGAME_LIFE:
				eEntityInventory = EEntityInventory.INGAME_LIFE;
				break;
		}
		EntityInventorySpritePerType container = GlobalDataManager.Instance.entityInventoryGameplaySpriteAssocList.Find(x => x.m_eEntityInventory == eEntityInventory);
		// If no entry matches, the sprite already on the renderer stays.
		if(container != null)
		{
			spriteRenderer.sprite = container.m_pSprite;
		}
		spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_DROP_REWARD);
		
		Animator anim = GetComponent<Animator>();
		// The Animator is switched on here before the clip is played, because Init is where the
		// drop animation starts.
		anim.enabled = true;
		anim.Play("DropReward_Anim");
	}

	private bool IsAnimatorPlaying()
	{
		Animator anim = GetComponent<Animator>();
		// Normalized time counts passes through layer 0's current state. A value above 1 means the
		// clip has played through once, and the object is then treated as finished.
		return anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f;
	}
	
	public override void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
	{
		base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);
		// Once the object is marked for destruction, the animation check is skipped.
		if(!markedToDestroy)
		{
			if(!IsAnimatorPlaying())
			{
				markedToDestroy = true;
			}
		}
	}
}
