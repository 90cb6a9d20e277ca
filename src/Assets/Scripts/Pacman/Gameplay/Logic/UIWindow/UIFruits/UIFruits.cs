/*
 * Shows the row of fruit icons under the right side of the maze. CreateFruits builds a pool of
 * sprite renderers once, sized by the data manager's maximum. On every call it fills the first
 * slots with the fruits of the latest rounds, hides the other slots, and anchors this object at
 * the bottom-right corner of the maze rectangle so the sprites lay out leftwards from there.
 */
using UnityEngine;

public class UIFruits : MonoBehaviour
{
	public SpriteRenderer fruitSpriteRenderer;
	public float fruitSpriteSize = 1;
	public float spaceUp = 1;
	public float spaceBottom = 1;
	public float spaceBetween = 1;

	private SpriteRenderer[] m_fruitsSpriteRenderers = new SpriteRenderer[0];

	public void MyStart()
	{
		CreateFruits();
	}

	/// <summary>
	/// Total strip height: the space above, one fruit sprite, and the space below.
	/// </summary>
	public float GetHeight()
	{
		return spaceUp + fruitSpriteSize + spaceBottom;
	}

	public void CreateFruits()
	{
		// The pool is built only on the first call. Slot 0 reuses the template renderer from the
		// scene, and the other slots are clones under the same parent.
		if(m_fruitsSpriteRenderers.Length <= 0)
		{
			m_fruitsSpriteRenderers = new SpriteRenderer[Logics.GetGameplayDataManager().GetMaxNbOfFruitsShowOnUI()];
			m_fruitsSpriteRenderers[0] = fruitSpriteRenderer;
			for(int i = 1; i < m_fruitsSpriteRenderers.Length; i++)
			{
				m_fruitsSpriteRenderers[i] = Instantiate(fruitSpriteRenderer);
				m_fruitsSpriteRenderers[i].transform.SetParent(fruitSpriteRenderer.transform.parent);
				m_fruitsSpriteRenderers[i].transform.localScale = fruitSpriteRenderer.transform.localScale;
			}
		}
		// One fruit for each round played so far, capped by the pool size. With crtLevelRound 2
		// and a pool of 7, three fruits show.
		int maxFruitsToShow = Mathf.Min(m_fruitsSpriteRenderers.Length, LogicsManager.Instance.GetLogics().pLevelManager.crtLevelRound + 1);
		for(int i = 0; i < m_fruitsSpriteRenderers.Length; i++)
		{
			if(i < maxFruitsToShow)
			{
				// Slot i shows the fruit of round crtLevelRound - i, so slot 0 holds the current
				// round's fruit.
				EFruitIDs fruitID = Logics.GetGameplayDataManager().GetFruitID(LogicsManager.Instance.GetLogics().pLevelManager.crtLevelRound - i);
				FruitNameAndSpritePerTypedata container = Logics.GetGameplayDataManager().GetFruitsDataPerTypeList().Find(x => x.m_eFruitID == fruitID);
				m_fruitsSpriteRenderers[i].sprite = container.m_pSprite;
				PositionAndScaleFruitSprite(m_fruitsSpriteRenderers[i], i, maxFruitsToShow);
				m_fruitsSpriteRenderers[i].gameObject.SetActive(true);
			}
			else
			{
				m_fruitsSpriteRenderers[i].gameObject.SetActive(false);
			}
			m_fruitsSpriteRenderers[i].sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_UI_OUTSIDE_OF_MAP_OBJECTS);
		}

		float xPos = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.max.x;
		float yPos = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.min.y;
		transform.position = new Vector3(xPos, yPos, 0);
	}

	private void PositionAndScaleFruitSprite(SpriteRenderer spriteRend, int fruitIdx, int numFruitsToShow)
	{
		float spriteXSize = spriteRend.sprite.bounds.size.x;
		float spriteYSize = spriteRend.sprite.bounds.size.y;
		float scale = 1;
		// Scales the longer side to fruitSpriteSize. With size 1, a sprite 2 wide and 1 high gets
		// scale 0.5.
		if(spriteXSize >= spriteYSize)
		{
			scale = fruitSpriteSize / spriteXSize;
		}
		else
		{
			scale = fruitSpriteSize / spriteYSize;
		}
		spriteRend.transform.localScale = new Vector3(scale, scale, 1);
		float yPos = -0.5f*fruitSpriteSize - spaceUp;
		// Slots run right to left from the anchor. The last shown slot sits half a sprite left of
		// the anchor, and each earlier slot sits one sprite plus spaceBetween further left. With
		// size 1, spacing 1 and 3 fruits, slot 0 is at x -4.5 and slot 2 is at x -0.5.
		float xPos = -1 * (numFruitsToShow-fruitIdx-1) * (fruitSpriteSize+spaceBetween) - 0.5f*fruitSpriteSize;
		spriteRend.transform.localPosition = new Vector3(xPos, yPos, 0);
	}
}
