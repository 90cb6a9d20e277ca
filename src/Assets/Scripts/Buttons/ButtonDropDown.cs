/*
 * A toggle button that opens and closes a drop-down panel. Pointer events choose animator
 * triggers, and the end of the release animation flips the UP/DOWN state. Each flip queues a
 * layout change, which Update applies two frames later by showing or hiding the panel and
 * rebuilding layouts. Init supplies the sprites, a localized label and the panel, and queues an
 * initial hide. Every animator trigger goes through SetAnimatorTrigger, which also records which
 * trigger was sent last.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Inspector-editable values read by ButtonDropDown.Init; the label string is passed through
/// GlobalDataManager.TXT.GetString before it is displayed.
/// </summary>
[System.Serializable]
public class ButtonDropDownProperties
{
    public PrefabInstance m_pPrefParent;
    public Sprite m_pSpriteBg;
    public Sprite m_pSpriteArrow;
    public RectTransform m_pPanelDrop;
    public string m_sLabel;
}

[ExecuteInEditMode]
public class ButtonDropDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler{
    public Image m_pImgBg;
    public Image m_pImgArrow;
    public Text m_pTxtLabel;

    /// <summary>
    /// Only Init sets this; while it is null, Update does nothing.
    /// </summary>
    private RectTransform m_pRtPanelDrop;

    public enum EState
    {
        NONE,
        UP,
        DOWN
    }
    /// <summary>
    /// UP pairs with a hidden panel and DOWN with a shown one; only OnEnable and
    /// OnEndAnimNormalReleased change it.
    /// </summary>
    private EState m_eState;

    //Animator parameters
    public enum ETriggersAnim
    {
        NormalUp,
        NormalDown,
        ReleasedToDown,
        ReleasedToUp,
        Pressed,
        Count
    }
    /// <summary>
    /// The last trigger sent; OnPointerDown reads it so that a press is accepted only while a
    /// Normal idle trigger is the latest one.
    /// </summary>
    private ETriggersAnim m_eCurrentTrigger;
    private Animator m_pAnimator;
    /// <summary>
    /// Hash of each trigger name, indexed by enum value; Count sizes the array to 5 entries and is
    /// not hashed itself.
    /// </summary>
    private int[] m_arrTriggersAnimator = new int[(int) ETriggersAnim.Count];

    public enum EUpdateLayout
    {
        NONE,
        UP,
        DOWN
    }
    private EUpdateLayout m_eUpdateLayout;

    /// <summary>
    /// Frame countdown for a pending layout change; it starts at 2 and is set back to 2 after each
    /// change is applied.
    /// </summary>
    private int m_nFrames = 2;

    public void Init(ButtonDropDownProperties prop)
    {
        m_pImgBg.sprite = prop.m_pSpriteBg;
        m_pImgArrow.sprite = prop.m_pSpriteArrow;
        m_pRtPanelDrop = prop.m_pPanelDrop;
        m_pTxtLabel.text = GlobalDataManager.TXT.GetString( prop.m_sLabel );
        // When a panel is given, an UP layout is queued so the panel is hidden on the second
        // Update call.
        if ( m_pRtPanelDrop != null )
        {
            m_eUpdateLayout = EUpdateLayout.UP;
        }
    }

    private void Awake(){
        //Init animator
        m_pAnimator = GetComponent<Animator>();
        for (int i = 0; i < (int)ETriggersAnim.Count; ++i)
        {
            // Animator parameter names must match the enum member names exactly, because each hash
            // is built from ToString().
            m_arrTriggersAnimator[i] = Animator.StringToHash(((ETriggersAnim)i).ToString());
        }
    }

    protected virtual void OnEnable()
    {
        // Every enable resets the button to UP and NormalUp, whatever state it had when it was
        // disabled; the panel itself is not touched here.
        m_eState = ButtonDropDown.EState.UP;
        SetAnimatorTrigger(ButtonDropDown.ETriggersAnim.NormalUp);
    }

    /// <summary>
    /// SetAnimatorTrigger
    /// </summary>
    public void SetAnimatorTrigger(ETriggersAnim trig)
    {
        // Returns silently when the Animator is missing or inactive, so m_eCurrentTrigger is also
        // left unchanged in that case.
        if (m_pAnimator == null)
        {
            return;
        }
        if (!m_pAnimator.isActiveAndEnabled)
        {
            return;
        }
        // Clearing every trigger first leaves only the requested one pending, so an earlier
        // trigger that was never consumed cannot fire after it.
        for (byte i = 0; i < m_arrTriggersAnimator.Length; ++i)
        {
            m_pAnimator.ResetTrigger(m_arrTriggersAnimator[i]);
        }
        m_eCurrentTrigger = trig;
        m_pAnimator.SetTrigger(m_arrTriggersAnimator[(int)trig]);
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        // Presses that arrive during ReleasedTo* or Pressed are ignored, so a second press cannot
        // restart the animation mid-transition.
        switch (m_eCurrentTrigger)
        {
            case ETriggersAnim.NormalUp:
            case ETriggersAnim.NormalDown:
                //on pressed state
                SetAnimatorTrigger(ETriggersAnim.Pressed);
                break;
        }
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        // NONE does nothing here; since OnEnable sets UP, that only happens before the first
        // enable.
        switch (m_eState)
        {
            case EState.UP:
                //If the state is up, play released to dow state and when the animation is ready, jump to the dow state
                SetAnimatorTrigger(ETriggersAnim.ReleasedToDown);
                break;
            case EState.DOWN:
                //The same but for opposite case
                SetAnimatorTrigger(ETriggersAnim.ReleasedToUp);
                break;
        }
    }

    private void OnEndAnimNormalPressed()
    {
    }
    
	protected virtual void OnEndAnimNormalReleased()
	{
		// Flips the state and queues the matching panel change. For example, from UP the state
		// becomes DOWN, NormalDown is triggered, and the panel is shown two frames later.
		switch (m_eState)
		{
			case EState.UP:
				//We were in the up state, go to down
				m_eState = EState.DOWN;
				SetAnimatorTrigger( ETriggersAnim.NormalDown );
                m_eUpdateLayout = EUpdateLayout.DOWN;
				break;
			case EState.DOWN:
				//We were in the down state, go to up
				m_eState = EState.UP;
				SetAnimatorTrigger( ETriggersAnim.NormalUp );
                m_eUpdateLayout = EUpdateLayout.UP;
				break;
		}		
	}

    private void Update()
    {
        // Counts frames only while a change is pending. For example, with m_nFrames at 2 the first
        // call leaves 1, and the second reaches 0 and applies the change.
        if (m_eUpdateLayout != EUpdateLayout.NONE && m_pRtPanelDrop != null)
        {
            //We need to wait a few frames to show to/hide the panel and the rebuild the UI, so it won't be seen
            m_nFrames--;
            if (m_nFrames <= 0)
            {
                //show to hide panel
                if (m_eUpdateLayout == EUpdateLayout.DOWN)
                {
                    m_pRtPanelDrop.gameObject.SetActive(true);
                }
                else
                {
                    m_pRtPanelDrop.gameObject.SetActive(false);
                }
                //Refresh UI now
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_pRtPanelDrop);
                // MenuManager.Instance must exist here; the help drop-down menu is refreshed after
                // this panel's own layout rebuild.
                MenuManager.Instance.Get_HelpDropDownMenu().ForceRefreshLayout();
                //Reset update trigger
                m_nFrames = 2;
                m_eUpdateLayout = EUpdateLayout.NONE;
            }
        }
    }
}
