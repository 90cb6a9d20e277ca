/*
 * Base component for each menu screen that MenuManager instantiates and stacks. Awake caches the
 * Animator and RectTransform and connects the optional top bar and navigation bar. A screen shows
 * at most one tutorial hint at a time. ActivateHint finds the HintWidgetProperties entry for a
 * tutorial type, sets up a HintWidget from the default or a custom prefab instance, and places it
 * at the end of the frame. Update places it again whenever the widget or its reference object
 * moves. Dismiss goes through MenuManager.OnBack, and FadeIn clears the manager's pending
 * transition so queued navigation can continue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[DisallowMultipleComponent]
public class MenuScreen : MonoBehaviour 
{
    /// <summary>
    /// Key under which MenuManager registers this screen; it must differ between prefabs.
    /// </summary>
    public EMenuScreenType m_eType;

    public PrefabInstance m_pTopBarContainer;
    [HideInInspector]
    public TopBarInventory m_pTopBarInventory;

    public PrefabInstance m_pBottomNavigationButtonsContainer;
    [HideInInspector]
    public NavigationBar m_pNavigationBar;

    public List<NavigationButtonProperties> m_arrNavigationBtnsProperties;

    [HideInInspector]
    public RectTransform m_eScreenRectTransf;

    [HideInInspector]
    public Animator m_ScreenAnimator;

    public bool m_bIsPopup = false;

    /// <summary>
    /// NONE means no hint is active; while it is not NONE, Update keeps checking whether the hint
    /// needs placing again.
    /// </summary>
    private ETutorialType m_eActiveHintType = ETutorialType.NONE;
    public PrefabInstance m_pPrefHint;
    /// <summary>
    /// Used instead of m_pPrefHint while set; ActivateHint replaces it on every call, null when no
    /// custom parent is passed.
    /// </summary>
    private PrefabInstance m_pCustomPrefHint = null;
    private HintWidget m_pHint;
    private bool m_bShouldDrawHintOnTop = true;
    // Define a Hint Widget per Tutorial Type. 
    public List<HintWidgetProperties> m_arrHintWidgetsProperties;
    

    //--------------------------------------------------------------------------------------------------------------------
    public virtual void OntransactionAnimFinished(EEntityInventory eEntity)
    {
        
    }

    /// <summary>
    /// GetComponentInParent checks this object first and then its ancestors, so the Animator and
    /// RectTransform may belong to a parent.
    /// </summary>
    protected virtual void Awake()
    {
        m_ScreenAnimator = gameObject.GetComponentInParent<Animator>();

        m_eScreenRectTransf = gameObject.GetComponentInParent<RectTransform>();

        if (m_pTopBarContainer != null)
        {
            m_pTopBarInventory = m_pTopBarContainer.GetObject(false).GetComponent<TopBarInventory>();
            // Inventory change notifications from the top bar reach OntransactionAnimFinished,
            // which subclasses override.
            m_pTopBarInventory.SetOnChangedCallback(OntransactionAnimFinished);
        }
            
        if (m_pBottomNavigationButtonsContainer != null)
        {            
            m_pNavigationBar = m_pBottomNavigationButtonsContainer.GetObject(false).GetComponent<NavigationBar>();
            m_pNavigationBar.Init(m_arrNavigationBtnsProperties);
        }
    }

    /// <summary>
    /// Subclasses that override Update must call this base version, or hints stop following their
    /// reference objects.
    /// </summary>
    protected virtual void Update()
    {
        if (m_eActiveHintType != ETutorialType.NONE)
        {
            // Looked up every frame, so changes to the properties list take effect without calling
            // ActivateHint again.
            HintWidgetProperties pHintPropr = m_arrHintWidgetsProperties.Find (x => x.m_eTutorialType == m_eActiveHintType);
            if(m_pHint != null && m_pHint.HasChanged())
            {
                ForceUpdateActiveHint();
            }

            if (pHintPropr != null && pHintPropr.m_pReferenceObject != null && pHintPropr.m_pReferenceObject.transform.hasChanged)
            {
                ForceUpdateActiveHint();
                // Clearing the flag means the hint is placed again only after the reference object
                // moves once more.
                pHintPropr.m_pReferenceObject.transform.hasChanged = false;
            }            
        }
    }
        
    public List<NavigationButtonProperties> GetNavBtnsSettings()
    {
        return m_arrNavigationBtnsProperties;
    }

    public virtual void FadeIn()
    {
        // Overrides must still clear m_NextTrans, or MenuManager applies no further queued
        // transitions.
        MenuManager.Instance.m_NextTrans = null;
    }

    //--------------------------------------------------------------------------------------------------------------------

    public void HideAllTutorialHints()
    {
        // Resetting the type stops the per-frame checks in Update.
        m_eActiveHintType = ETutorialType.NONE;

        if (m_pPrefHint != null)
        {
            m_pPrefHint.gameObject.SetActive(false);
        }
        
        if (m_pCustomPrefHint != null)
        {
            m_pCustomPrefHint.gameObject.SetActive(false);
        }

        if (m_pHint != null)
        {
            // Destroy on a component removes only the HintWidget component; its GameObject stays,
            // hidden along with the prefab instance.
            Destroy(m_pHint);
            m_pHint = null;
        }
    }

    /// <summary>
    /// The type is recorded even when no matching properties or prefab exist; then no widget is set
    /// up, though placing is still scheduled.
    /// </summary>
    public void ActivateHint(ETutorialType eType, bool bShouldDrawHintOnTop = true, int nParam1 = -1, bool isRaycaster = true, PrefabInstance pCustomPrefParentToUse = null)
    {
        m_eActiveHintType = eType;
        m_bShouldDrawHintOnTop = bShouldDrawHintOnTop;
        m_pCustomPrefHint = pCustomPrefParentToUse;
        HintWidgetProperties pHintPropr = m_arrHintWidgetsProperties.Find (x => x.m_eTutorialType == m_eActiveHintType);

       
        PrefabInstance pPrefToUse = m_pPrefHint;
        if(m_pCustomPrefHint != null)
        {
            pPrefToUse = m_pCustomPrefHint;

        }
        
        // The widget is set up only when both a prefab instance and a properties entry for this
        // type exist.
        if (pPrefToUse != null && pHintPropr != null)
        {
            m_pHint = pPrefToUse.GetObject(true).GetComponent<HintWidget>();
            m_pHint.Init(pHintPropr.m_eTutorialType, pHintPropr.m_bHasButton, pHintPropr.m_pEvent, pHintPropr.m_pArrowPropreties, nParam1, isRaycaster);
            m_pHint.gameObject.SetActive(true);
            pPrefToUse.gameObject.SetActive(true);
        }
        // Placing waits until the end of the frame, after layout has updated.
        ForceUpdateActiveHint();
    }

    //--------------------------------------------------------------------------------------------------------------------
    public void UpdateActiveHintPosition()
    {       

        // Offsets and sizes are in canvas units and are multiplied by the canvas scale factor;
        // without a MenuManager they are used unscaled.
        float fScaleFactor = 1.0f;
        if (MenuManager.Instance != null)
        {
            fScaleFactor = MenuManager.Instance.m_Canvas.scaleFactor;
        }       

        HintWidgetProperties pHintPropr = m_arrHintWidgetsProperties.Find(x => x.m_eTutorialType == m_eActiveHintType);

        // The corner read from the reference object is its top-left in world space, and the value
        // written is where the hint's top-left goes.
        GameObject go = pHintPropr != null ? pHintPropr.m_pReferenceObject : null;

        PrefabInstance pPrefToUse = m_pPrefHint;
        if(m_pCustomPrefHint != null)
        {
            pPrefToUse = m_pCustomPrefHint;
        }

        if (pPrefToUse != null && pHintPropr != null && go != null)
        {
            switch(pHintPropr.m_ePosFromReferenceObj)
            {
                // The hint goes above and to the left of the reference's top-left corner. Example:
                // reference corner (100, 500), hint 200×80, scale 1, offsets 0 puts the hint's
                // top-left at (-100, 580).
                case EPositionRelativeToReferenceObject.POS_UP_LEFT:
                {
                    RectTransform rtrHint = (pPrefToUse.gameObject).GetComponent<RectTransform>();

                    Vector2 posFinal = MenuUIUtils.GetPosition_inWorldSpace(go);
                    posFinal.x += (pHintPropr.m_fHorizontalOffset - rtrHint.rect.width) * fScaleFactor;
                    posFinal.y += (pHintPropr.m_fVerticalOffset + rtrHint.rect.height) * fScaleFactor;
                    // Writes the position only when it differs from the current one.
                    if (!MenuUIUtils.GetPosition_inWorldSpace(pPrefToUse.gameObject).Equals(posFinal))
                    {
                        MenuUIUtils.SetPosition_inWorldSpace(pPrefToUse.gameObject, posFinal);
                    }
                }
                break;

                // Hint's left edge at the reference's right edge, shifted by the horizontal
                // offset; its bottom at the reference's top.
                case EPositionRelativeToReferenceObject.POS_UP_RIGHT:
                {
                    RectTransform rtrRefereneceObj = go.gameObject.GetComponent<RectTransform>();
                    RectTransform rtrHint = (pPrefToUse.gameObject).GetComponent<RectTransform>();

                    Vector2 posFinal = MenuUIUtils.GetPosition_inWorldSpace(go);
                    posFinal.x += (pHintPropr.m_fHorizontalOffset + rtrRefereneceObj.rect.width) * fScaleFactor;
                    posFinal.y += (pHintPropr.m_fVerticalOffset + rtrHint.rect.height) * fScaleFactor;
                    if (!MenuUIUtils.GetPosition_inWorldSpace(pPrefToUse.gameObject).Equals(posFinal))
                    {
                        MenuUIUtils.SetPosition_inWorldSpace(pPrefToUse.gameObject, posFinal);
                    }
                }
                break;

                // Hint's right edge at the reference's left edge; its top at the reference's
                // bottom edge.
                case EPositionRelativeToReferenceObject.POS_DOWN_LEFT:
                {
                    RectTransform rtrRefereneceObj = go.gameObject.GetComponent<RectTransform>();
                    RectTransform rtrHint = (pPrefToUse.gameObject).GetComponent<RectTransform>();

                    Vector2 posFinal = MenuUIUtils.GetPosition_inWorldSpace(go);
                    posFinal.x += (pHintPropr.m_fHorizontalOffset - rtrHint.rect.width) * fScaleFactor;
                    posFinal.y += (pHintPropr.m_fVerticalOffset - rtrRefereneceObj.rect.height) * fScaleFactor;
                    if (!MenuUIUtils.GetPosition_inWorldSpace(pPrefToUse.gameObject).Equals(posFinal))
                    {
                        MenuUIUtils.SetPosition_inWorldSpace(pPrefToUse.gameObject, posFinal);
                    }
                }
                break;

                // Hint's left edge at the reference's right edge; its top at the reference's
                // bottom edge.
                case EPositionRelativeToReferenceObject.POS_DOWN_RIGHT:
                {
                    RectTransform rtrRefereneceObj = go.gameObject.GetComponent<RectTransform>();

                    Vector2 posFinal = MenuUIUtils.GetPosition_inWorldSpace(go);
                    posFinal.x += (pHintPropr.m_fHorizontalOffset + rtrRefereneceObj.rect.width) * fScaleFactor;
                    posFinal.y += (pHintPropr.m_fVerticalOffset - rtrRefereneceObj.rect.height) * fScaleFactor;
                    if (!MenuUIUtils.GetPosition_inWorldSpace(pPrefToUse.gameObject).Equals(posFinal))
                    {
                        MenuUIUtils.SetPosition_inWorldSpace(pPrefToUse.gameObject, posFinal);
                    }
                }
                break;
            }            
        }
    }

    // Recalculates the Layout the moment that this Widget is Active and detects the Active TutorialHint
    protected void ForceUpdateActiveHint()
    {
        // StartCoroutine cannot run on an inactive GameObject, so inactive screens skip the update
        // and hints are placed after later changes.
        if (gameObject.activeSelf && gameObject.activeInHierarchy)
        {
            StartCoroutine(UpdateActiveHint());
        }
    }

    /// <summary>
    /// Yields until the end of the frame so layout and content size fitters have settled before the
    /// hint is measured.
    /// </summary>
    IEnumerator UpdateActiveHint()
    {
        yield return new WaitForEndOfFrame();

        HintWidgetProperties pHintPropr = m_arrHintWidgetsProperties.Find(x => x.m_eTutorialType == m_eActiveHintType);
        if(pHintPropr==null)
        {
            yield break;
        }

        if (m_pPrefHint == null && m_pCustomPrefHint == null)
        {
            yield break;
        }
        // Places the arrow at its percentage position along the hint before the hint itself is
        // moved.
        if(pHintPropr!=null && pHintPropr.m_pArrowPropreties!=null)
        {
            m_pHint.UpdatePosition(pHintPropr.m_pArrowPropreties.m_fArrowHPosPercentFromParent);
        }

        UpdateActiveHintPosition();

        // Drawing on top is applied only when the last ActivateHint call asked for it.
        if (m_pHint != null && m_bShouldDrawHintOnTop)
        {
            m_pHint.DrawOnTop(true);
        }
    }

    public virtual void OnOut()
    {
        // Leaving a screen is handled the same as dismissing it.
        OnDismiss();
    }

    public virtual void OnDismiss()
    {
        // Queues a back transition without fade; the screen changes on a later MenuManager Update.
        MenuManager.Instance.OnBack(true);
    }

    public virtual void RestorePage()
    {
        // Called by MenuManager when back navigation reveals this screen; overrides can refresh
        // contents here.
        gameObject.SetActive(true);
    }

    public virtual void OnButtonClick()
    {
        // Plays the shared button-press sound; subclasses typically extend this for their own
        // button handling.
        SpecificAudioManager.Instance.OnButtonPress();
    }
}
