/*
 * A speed bump object that only sets its draw order at Init; this class adds no update or
 * collision behaviour.
 */
using UnityEngine;

public class SpeedBump : InteractiveObject
{
    public SpriteRenderer spriteRenderer;

	//-----------------------------------
	// PUBLIC MEMBER FUNCTIONS
	//-----------------------------------
    public override void Init(EInteractiveObjectType eInteractiveObjectType)
    {
        base.Init(eInteractiveObjectType);

        spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_SPEED_BUMP);
    }
}
