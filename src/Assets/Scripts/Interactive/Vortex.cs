/*
 * Acts as a vortex for ghosts. A ghost that is neither dead nor already using a vortex is snapped
 * to the vortex position and set to ENTER with the full vortex time from the gameplay data, and
 * the vortex sound plays.
 */
using UnityEngine;

public class Vortex : InteractiveObject
{
  public SpriteRenderer spriteRenderer;


  public override void Init( EInteractiveObjectType eInteractiveObjectType )
  {
    base.Init( eInteractiveObjectType );

    spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder( EGamplayZOrderType.ZORDER_VORTEX );
  }

  public override bool OnCollidedWithGhost(Ghost pGhost)
  {
    if ( pGhost.crtState != Ghost.EState.DEAD && pGhost.eUsingVortexState == ETeleportState.NONE )
    {
      pGhost.fUsingVortexRemainingTime = Logics.GetGameplayDataManager().GetGhostUsingVortexTotalTime();
      pGhost.eUsingVortexState = ETeleportState.ENTER;
      pGhost.SetPosition( transform.position.x, transform.position.y );
      SpecificAudioManager.Instance.OnGhostEnterVortex();
    }

    return false;
  }
}
