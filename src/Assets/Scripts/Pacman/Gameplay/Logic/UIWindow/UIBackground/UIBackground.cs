/*
 * Sets up the background drawn outside the maze. MyStart clones the bottom background sprite under
 * the same parent with the same scale, resets the clone's local position to zero and gives it the
 * outside-of-map background draw order. It then moves this object to the lower-left corner of the
 * maze rectangle.
 */
using UnityEngine;

public class UIBackground : MonoBehaviour
{
	public SpriteRenderer m_pBottomBackgroundSpriteRenderer;
		
	private SpriteRenderer m_spriteRenderer = null;

	public void MyStart()
	{
		m_spriteRenderer = Instantiate(m_pBottomBackgroundSpriteRenderer);
		m_spriteRenderer.transform.SetParent(m_pBottomBackgroundSpriteRenderer.transform.parent);
		m_spriteRenderer.transform.localScale = m_pBottomBackgroundSpriteRenderer.transform.localScale;
		m_spriteRenderer.transform.localPosition = new Vector3(0,0,0);
		m_spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_UI_OUTSIDE_OF_MAP_BACKGROUND);

		float xPos = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.min.x;
		float yPos = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.min.y;
		transform.position = new Vector3(xPos, yPos, 0);
	}
}
