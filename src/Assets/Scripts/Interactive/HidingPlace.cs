/*
 * Places a tile object drawn in two layers: a background sprite sorted below moving units and a
 * foreground sprite sorted above them.
 */
using UnityEngine;

public class HidingPlace : InteractiveObject
{
	public SpriteRenderer m_pBackgroundSpriteRenderer;
	public SpriteRenderer m_pForegroundSpriteRenderer;

	public override void Init(EInteractiveObjectType type)
	{
		base.Init(type);

		transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);

		// Both renderers are snapped to the object's position at z 0 so the two layers line up.
		m_pBackgroundSpriteRenderer.transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
		m_pBackgroundSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_UNDER_UNITS);
		
		m_pForegroundSpriteRenderer.transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
		m_pForegroundSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_OVER_UNITS);
	}
}
