/*
 * Shows the free chest button in one of three looks (hidden, locked with a countdown, or ready),
 * based on PlayerProgressManager. RefreshUIEvent picks the look; it runs on every enable and on
 * each FREE_CHEST_UPDATE logic event subscribed in Awake. A click collects the gifts, hands them
 * to the free chest popup and opens it. DrawOnTop raises the button's own Canvas to sorting order
 * 10, or returns it to normal sorting.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Button_FreeChest : MonoBehaviour
{
    public GameObject m_pObjFreeChestPanel;
    public Button m_pBtn;
    public Text m_pTxtTimer;
    public GameObject m_pObjOutlineThick;
    public GameObject m_pObjNotification;
    public ApplyMaterialOnAllChildren m_pApplyMaterialOnChildren;

    private UnityAction<EventData> m_aFreeChestUpdateListener;
    private Canvas m_pCanvas;
    //Animator parameters
    public enum ETriggersAnim
    {
        UnlockedIdle,
        Count
    }
    private Animator m_pAnimator;
    private int[] m_arrTriggersAnimator = new int[(int)ETriggersAnim.Count];

    private void Awake()
    {
        m_pCanvas = GetComponent<Canvas>();
        // Subscribing in Awake happens once per component, not on each enable.
        m_aFreeChestUpdateListener = new UnityAction<EventData>(RefreshUIEvent);
        LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.FREE_CHEST_UPDATE), m_aFreeChestUpdateListener);
        //Chache Animator and all parameters
        m_pAnimator = GetComponent<Animator>();
        for (int i = 0; i < (int)ETriggersAnim.Count; ++i)
        {
            m_arrTriggersAnimator[i] = Animator.StringToHash(((ETriggersAnim)i).ToString());
        }
    }


    private  void OnEnable()
    {
        //Refresh the available chest appearance
        RefreshUI();
    }

    public void RefreshUI()
    {
        // EmptyEventData is passed because RefreshUIEvent does not read its argument.
        RefreshUIEvent(EventData.EmptyEventData);
    }

    private void RefreshUIEvent(EventData ev)
    {
        //Refresh the available chest appearance
        if (PlayerProgressManager.IsFreeChestAvailable())
        {
            m_pObjFreeChestPanel.SetActive(true);

            // Unlocked gives a clickable button with outline, notification, READY text, the
            // default material and the UnlockedIdle animation. Locked gives a gray, non-clickable
            // button showing the remaining time.
            if (PlayerProgressManager.IsFreeChestUnlocked())
            {
                m_pBtn.interactable = true;
                m_pObjOutlineThick.SetActive(true);
                m_pObjNotification.SetActive(true);
                m_pTxtTimer.text = GlobalDataManager.TXT.READY.str;                
                m_pApplyMaterialOnChildren.ApplyMaterial(GlobalDataManager.Instance.m_pMaterialUIDefault);
                SetAnimatorTrigger(ETriggersAnim.UnlockedIdle);
            }
            else
            {
                m_pBtn.interactable = false;
                m_pObjOutlineThick.SetActive(false);
                m_pObjNotification.SetActive(false);
                // The timer text is read once per refresh, so it changes only when another refresh
                // runs.
                m_pTxtTimer.text = PlayerProgressManager.GetFreeChestTimer();
                m_pApplyMaterialOnChildren.ApplyMaterial(GlobalDataManager.Instance.m_pMaterialUIGray);
            }
        }
        else
        {
            // When no chest is available, only the panel and the button are switched off; the
            // outline and notification keep whatever state they had last.
            m_pObjFreeChestPanel.SetActive(false);
            m_pBtn.interactable = false;
        }
    }

    public void OnFreeChestButtonClick()
    {
        // The gifts are fetched and handed to the popup before its screen is requested; the main
        // menu and the audio are notified afterwards.
        FreeChestResult freeChestResult = PlayerProgressManager.GetFreeChestGifts();
        MenuManager.Instance.Get_FreeChestPopupMenu().SetChestResult(freeChestResult);
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_FREE_CHEST, true, true);
        MenuManager.Instance.Get_MainMenu().OnFreeChestButtonClick();
        SpecificAudioManager.Instance.OnButtonPress();
    }

    public void DrawOnTop(bool b)
    {
        if (m_pCanvas == null)
        {
            return;
        }

        // true overrides sorting with order 10; false gives sorting back to the parent canvas and
        // leaves sortingOrder at its last value.
        if (b)
        {
            m_pCanvas.overrideSorting = true;
            m_pCanvas.sortingOrder = 10;
        }
        else
        {
            m_pCanvas.overrideSorting = false;
        }
    }

    /// <summary>
    /// SetAnimatorTrigger
    /// </summary>
    public void SetAnimatorTrigger(ETriggersAnim trig)
    {
        // Same rule as the drop-down button: every trigger is reset before the requested one is
        // set, and nothing happens while the Animator is missing or inactive.
        if (m_pAnimator == null)
        {
            return;
        }

        if (!m_pAnimator.isActiveAndEnabled)
        {
            return;
        }

        for (byte i = 0; i < m_arrTriggersAnimator.Length; ++i)
        {
            m_pAnimator.ResetTrigger(m_arrTriggersAnimator[i]);
        }
        m_pAnimator.SetTrigger(m_arrTriggersAnimator[(int)trig]);
    }
}
