/*
 * Resizes this Image's RectTransform so its sprite fills the parent as large as possible while
 * keeping the sprite's aspect ratio. Awake caches the Image, sprite and RectTransform, and Awake
 * or OnEnable sets a flag so that the next Update applies the fit once. RefreshEditor re-reads the
 * components and sprite and applies the same fit at once.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class ImageExpandPreserveAspectRefreshSize : MonoBehaviour 
{
	private Image			m_pImg;
	private Sprite			m_pSprite;

	private RectTransform	m_pImgRectTransf;

	private bool 			m_bRefreshUI = false;

	void Awake()
	{
		m_pImg = gameObject.GetComponent<Image>();
		m_pSprite = m_pImg.sprite;
		m_pImgRectTransf = gameObject.GetComponent<RectTransform>();

		SetRefreshUI ();
	}

	void OnEnable()
	{
		SetRefreshUI ();
	}

	[ExecuteInEditMode]
	public void RefreshEditor()
	{
		m_pImg = gameObject.GetComponent<Image>();
		m_pSprite = m_pImg.sprite;
		m_pImgRectTransf = gameObject.GetComponent<RectTransform>();

		if (m_pSprite == null)
		{
			return;
		}

		m_pImgRectTransf.anchorMin = new Vector2 (0, 0);
		m_pImgRectTransf.anchorMax = new Vector2 (1, 1);
		m_pImgRectTransf.sizeDelta = new Vector2 (0, 0);
		Vector2 orgSize = m_pImgRectTransf.sizeDelta;

		float fScaleX = m_pImgRectTransf.rect.width / m_pSprite.rect.width;
		float fScaleY = m_pImgRectTransf.rect.height / m_pSprite.rect.height;
		float fScale = Mathf.Min (fScaleX, fScaleY);

		float fWidth = fScale * m_pSprite.rect.width;
		float fHeight = fScale * m_pSprite.rect.height;

		m_pImgRectTransf.sizeDelta = new Vector2 (fWidth - m_pImgRectTransf.rect.width, fHeight - m_pImgRectTransf.rect.height);
		m_bRefreshUI = false;
	}


	private void SetRefreshUI()
	{
		m_bRefreshUI = true;
	}

	[ExecuteInEditMode]
	private void RefreshUI()
	{
		if (m_pSprite == null)
		{
			return;
		}

		// Stretching the anchors and zeroing sizeDelta makes the rect match the parent, so the
		// scale is measured against the parent. Example: a 400x200 parent and a 100x100 sprite
		// give scale 2 and a 200x200 size, so sizeDelta becomes (-200, 0).
		m_pImgRectTransf.anchorMin = new Vector2 (0, 0);
		m_pImgRectTransf.anchorMax = new Vector2 (1, 1);
		m_pImgRectTransf.sizeDelta = new Vector2 (0, 0);
		Vector2 orgSize = m_pImgRectTransf.rect.size;

		float fScaleX = m_pImgRectTransf.rect.width / m_pSprite.rect.width;
		float fScaleY = m_pImgRectTransf.rect.height / m_pSprite.rect.height;
		float fScale = Mathf.Min (fScaleX, fScaleY);
		
		float fWidth = fScale * m_pSprite.rect.width;
		float fHeight = fScale * m_pSprite.rect.height;
		
		m_pImgRectTransf.sizeDelta = new Vector2 (fWidth - m_pImgRectTransf.rect.width, fHeight - m_pImgRectTransf.rect.height);
		m_bRefreshUI = false;
	}

	[ExecuteInEditMode]
	private void Update()
	{
		if (m_bRefreshUI)
		{
			RefreshUI();
		}
	}
}
