/*
 * Shows the remaining lives as a row of icons under the left side of the maze. MyStart builds a
 * pool of maxNumLifesToShow renderers and shows the life count stored in the round data. It also
 * subscribes to the UI_LIVES logic event, so each later event reruns ShowLifes with the stored
 * count. The pool is anchored at the bottom-left corner of the maze rectangle and laid out
 * rightwards.
 */
using UnityEngine;
using UnityEngine.Events;

public class UILifes : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;
	public int maxNumLifesToShow = 2;
	public float spriteSize = 1;
	public float spaceUp = 1;
	public float spaceBottom = 1;
	public float spaceBetween = 1;

	private SpriteRenderer[] m_spriteRenderers = new SpriteRenderer[0];
	private UnityAction<EventData> aUpdateLifesListener;
	
	public void MyStart()
	{
		CreateLifes();
		ShowLifes(Logics.s_pRoundStaticRMSData.nPacmanCrtLifesNum);
		aUpdateLifesListener = new UnityAction<EventData>(UpdateLifes);
		LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.UI_LIVES), aUpdateLifesListener);
	}

	/// <summary>
	/// Total strip height: the space above, one life sprite, and the space below.
	/// </summary>
	public float GetHeight()
	{
		return spaceUp + spriteSize + spaceBottom;
	}

	public void CreateLifes()
	{
		float spriteXSize = spriteRenderer.sprite.bounds.size.x;
		float spriteYSize = spriteRenderer.sprite.bounds.size.y;
		// Scales the longer side to spriteSize. The scale is set on the template before cloning,
		// and each clone copies the template's scale.
		float scale = (spriteXSize >= spriteYSize) ? (spriteSize / spriteXSize) : (spriteSize / spriteYSize);
		spriteRenderer.transform.localScale = new Vector3(scale, scale, 1);
		// The pool is built only once. Later calls only reposition and re-sort the existing slots.
		if(m_spriteRenderers.Length <= 0)
		{
			m_spriteRenderers = new SpriteRenderer[maxNumLifesToShow];
			m_spriteRenderers[0] = spriteRenderer;
			for(int i = 1; i < m_spriteRenderers.Length; i++)
			{
				m_spriteRenderers[i] = Instantiate(spriteRenderer);
				m_spriteRenderers[i].transform.SetParent(spriteRenderer.transform.parent);
				m_spriteRenderers[i].transform.localScale = spriteRenderer.transform.localScale;
			}
		}
		for(int i = 0; i < m_spriteRenderers.Length; i++)
		{
			PositionSprite(m_spriteRenderers[i], i);
			m_spriteRenderers[i].sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_UI_OUTSIDE_OF_MAP_OBJECTS);
		}

		float xPos = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.min.x;
		float yPos = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.min.y;
		transform.position = new Vector3(xPos, yPos, 0);
	}

	private void PositionSprite(SpriteRenderer spriteRend, int lifeIdx)
	{
		float yPos = -0.5f*spriteSize - spaceUp;
		// Slots run left to right. With size 1 and spacing 1, slot 0 is at x 0.5 and slot 1 is at
		// x 2.5.
		float xPos = lifeIdx * (spriteSize + spaceBetween) + 0.5f*spriteSize;
		spriteRend.transform.localPosition = new Vector3(xPos, yPos, 0);
	}

	private void ShowLifes(int numLifes)
	{
		int numLifesToShow = numLifes;
		// Counts above the pool size are capped. A count of zero or less hides every icon.
		if(numLifesToShow > maxNumLifesToShow)
		{
			numLifesToShow = maxNumLifesToShow;
		}
		for(int i = 0; i < maxNumLifesToShow; i++)
		{
			if(i < numLifesToShow)
			{
				m_spriteRenderers[i].gameObject.SetActive(true);
			}
			else
			{
				m_spriteRenderers[i].gameObject.SetActive(false);
			}
		}
	}

	private void UpdateLifes(EventData eventData)
	{
		ShowLifes(Logics.s_pRoundStaticRMSData.nPacmanCrtLifesNum);
	}
}
