using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Button whose image is cut from a texture to fit the button rect; the cut waits for an Update
/// while enabled after Init.
/// </summary>
[ExecuteInEditMode]
public class Button_Rectangle_TopLabelWithBg : ButtonRelease
{
    public Text		m_pTxtBtnName;
    public Image	m_pImgBtn;
    public RectTransform m_pLabelBg;

    public Texture2D m_pTexture;
    private bool m_bInitNeeded;
    private bool m_bEnabled;
	private Sprite	m_pSprite;

    /// <summary>
    /// The sprite is created in RefreshLayout and owned here, so it is destroyed with the button.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(m_pSprite);
    }

    public void Init(string label, Texture2D tex, Button.ButtonClickedEvent btnEvent, Button.ButtonClickedEvent btnEventDisabled)
	{
		m_pTxtBtnName.text = label;
        m_pOnClick = btnEvent;
        m_pOnClickDisabled = btnEventDisabled;
        m_eDisabledMode = EDisabledMode.GRAY;
        m_pTexture = tex;
        // Deferred so that RefreshLayout runs only from Update while the object is enabled.
        m_bInitNeeded = true;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_bEnabled = true;
    }

    private void OnDisable()
    {
        m_bEnabled = false;
    }

    private void Update()
    {
        if (m_bEnabled && m_bInitNeeded)
        {
            //Resize image depending on the image and btn sizes ratio
            RefreshLayout();
            m_bInitNeeded = false;
        }
    }

    private void RefreshLayout()
    {
        //We need to create a new sprite from the original texture, depending on the button aspect radio and the image one
        RectTransform rtBtn = gameObject.GetComponent<RectTransform>();
        RectTransform rtBtnImg = m_pImgBtn.gameObject.GetComponent<RectTransform>();
        float wImg = m_pTexture.width;
        float hImg = m_pTexture.height;
        float wBtn = rtBtn.rect.width;
        float hBtn = rtBtn.rect.height;
        // Half the size difference centers the cut. Example: texture 200 wide, button 100 gives
        // xCut 50 and a rect from 50 to 150.
        float xCut = 0.5f * (wImg - wBtn);
        float yCut = 0.5f * (hImg - hBtn);
        // The old sprite is destroyed, so repeated refreshes keep only one.
        if (m_pSprite != null)
        {
            Destroy(m_pSprite);
        }
		// A negative cut means the texture is smaller on that axis, and the whole axis is used.
		m_pSprite = Sprite.Create(m_pTexture,
			new Rect(		(xCut<0f)?0f:xCut, (yCut<0f)?0f:yCut,
			(xCut<0f)?wImg:wBtn, (yCut<0f)?hImg:hBtn),
			new Vector2( 0.5f, 0.5f ) );

        //If the sprite was bigger than texture, we need to fix its scale, because we are receveing only a part of the texture with the old scale
        if (xCut < 0f || yCut < 0f)
        {
            // Example: button 100x50 on a 50x50 texture gives ratios 2 and 1, so the scale is 2.
            float xRatio = wBtn / wImg;
            float yRatio = hBtn / hImg;
            float finalRatio = Mathf.Max(xRatio, yRatio);
            rtBtnImg.localScale = new Vector3(finalRatio, finalRatio, finalRatio);
        }
        else
        {
            rtBtnImg.localScale = Vector3.one;
        }
        m_pImgBtn.sprite = m_pSprite;
    }
}
