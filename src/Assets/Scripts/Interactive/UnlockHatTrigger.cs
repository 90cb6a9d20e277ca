/*
 * Places a collectible that unlocks a hat in saga levels. The static AddUnlockHatTrigger asks
 * which hat the current world and game grant and, if the player lacks it, spawns the matching
 * trigger on the given tile. Init sets the sprite and highlight draw orders. A collision with
 * Pacman passes the trigger's type and cell to the level manager and flags the object for
 * destruction.
 */
using UnityEngine;

public class UnlockHatTrigger : InteractiveObject
{
  public SpriteRenderer    spriteRenderer;
  public SpriteRenderer    spriteHighlightRenderer;


  public static void AddUnlockHatTrigger( int nTileIdx )
  {
    if ( Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA )
    {
      EHatType eHatTypeToUnlock = GlobalDataManager.hats.SagaLevelUnlockingNewHat( Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID );

      // HAT_NONE or an already unlocked hat spawns nothing, so the trigger keeps appearing only
      // until its hat is owned.
      if ( eHatTypeToUnlock != EHatType.HAT_NONE && !PlayerProgressManager.IsHatUnlocked( eHatTypeToUnlock ) )
      {
        // Only these four hats have a trigger type, so any other hat returned adds nothing.
        switch ( eHatTypeToUnlock )
        {
          case EHatType.HAT_PIRATE:   LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveObject( EInteractiveObjectType.UNLOCK_HAT_PIRATE   , nTileIdx );    break;
          case EHatType.HAT_ZEUS:     LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveObject( EInteractiveObjectType.UNLOCK_HAT_ZEUS     , nTileIdx );    break;
          case EHatType.HAT_MAGICIAN: LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveObject( EInteractiveObjectType.UNLOCK_HAT_MAGICIAN , nTileIdx );    break;
          case EHatType.HAT_ALIEN:    LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveObject( EInteractiveObjectType.UNLOCK_HAT_ALIEN    , nTileIdx );    break;
        }
      }
    }
  }


  public override void Init( EInteractiveObjectType eInteractiveObjectType )
  {
    base.Init( eInteractiveObjectType );
    needUpdate = true;

    spriteRenderer.sortingOrder          = Logics.GetGameplayDataManager().GetDrawOrder( EGamplayZOrderType.ZORDER_UNLOCK_HAT_TRIGGER      );
    spriteHighlightRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder( EGamplayZOrderType.ZORDER_UNLOCK_HAT_TRIGGER_HIGHLIGHT );
  }

  public override bool OnCollidedWithPacman()
  {
    base.OnCollidedWithPacman();

    LogicsManager.Instance.GetLogics().pLevelManager.OnUnlockHatTriggerEaten( type, parentMapCellId );
    markedToDestroy = true;

    return true;
  }

}
