/*
 * Shows the epic chest of one world, chosen with SetWorldIdx before the popup is enabled. OnEnable
 * hides the open-chest view and all child popups, then acts on the chest state. A locked chest
 * gets a tutorial hint, an unlocked chest starts the opening view with the world's gifts, and an
 * opened chest shows the matching child popup. When OPEN_CHEST_STATE fires while this popup is
 * current, it goes back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class EpicChestInfoPopupMenu : MenuScreen
{
    private int m_nWorldIdx;

    private EpicChestPopup m_pCurrentPopup;
    public List<EpicChestPopup> m_arrPopups;

    public PrefabInstance m_pObjParentOpenChest;
    private OpenChest m_pOpenChest;

    /// <summary>
    /// The listener is registered once in Awake and checks the current screen type on every event.
    /// </summary>
    UnityAction<EventData> m_aOpenChestListener;

    private GameObject m_pObjRefForFloatingText;

    protected override void Awake()
    {
        base.Awake();

        PreInitForPrefabInstance();
        
        m_aOpenChestListener = new UnityAction<EventData>(OnOpenChestStateChanged);
        LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.OPEN_CHEST_STATE), m_aOpenChestListener);
    }

    private void OnOpenChestStateChanged(EventData ev)
    {
        if (MenuManager.Instance.GetCurrentScreenType() != m_eType)
        {
            return;
        }

        MenuManager.Instance.OnBack(false);
    }

    private void PreInitForPrefabInstance()
    {
        if (m_pObjParentOpenChest != null && m_pOpenChest == null)
        {
            m_pOpenChest = m_pObjParentOpenChest.GetObject(false).GetComponent<OpenChest>();
        }
    }

    /// <summary>
    /// Both values are read by the next OnEnable, so this must be called before the popup is shown.
    /// The floating text reference may be null.
    /// </summary>
    public void SetWorldIdx(int idx, GameObject objRefFloatingText = null)
    {
        m_nWorldIdx = idx;
        m_pObjRefForFloatingText = objRefFloatingText;
    }

    public void OnEnable()
    {
        m_pObjParentOpenChest.gameObject.SetActive(false);

        EEpicChestState eState = PlayerProgressManager.GetEpicChestState(m_nWorldIdx);

        if (m_arrPopups != null)
        {
            for (int i = 0; i < m_arrPopups.Count; i++)
            {
                m_arrPopups[i].gameObject.SetActive(false);
            }
        }

        EEpicChestPopupType eType = EEpicChestPopupType.NONE;

        switch (eState)
        {
            case EEpicChestState.LOCKED:
                eType = EEpicChestPopupType.NONE;
                // A locked chest shows no child popup; earlier hints are hidden before the
                // locked-chest hint for this world is activated.
                HideAllTutorialHints();
                ActivateHint(ETutorialType.SAGA_MAP_CHEST_LOCKED, true, m_nWorldIdx, true, null);
            break;

            case EEpicChestState.UNLOCKED:
                eType = EEpicChestPopupType.SHOW_CONTENT;
            break;

            case EEpicChestState.OPENED:
                eType = EEpicChestPopupType.CLAIMED;
            break;
        }

        if (eType == EEpicChestPopupType.SHOW_CONTENT)
        {
            m_pObjParentOpenChest.gameObject.SetActive(true);
            // The opening view gets the EPIC type, index 0 and the total gift list for this world.
            m_pOpenChest.Init(EChestType.EPIC, 0, PlayerProgressManager.GetEpicChestGifts(m_nWorldIdx).m_arrTotalByTypeGiftsList);
        }
        else if (eType != EEpicChestPopupType.NONE)
        {
            // The child popup is looked up by its type, here only CLAIMED. If none matches, an
            // error is logged and the popup goes back.
            m_pCurrentPopup = m_arrPopups.Find(x => x.m_eType == eType);
            if (m_pCurrentPopup != null)
            {
                m_pCurrentPopup.Init(m_nWorldIdx, m_pObjRefForFloatingText);
                m_pCurrentPopup.gameObject.SetActive(true);
            }
            else
            {
                Debug.LogError("POPUP NOT FOUND !!! " + eType);
                MenuManager.Instance.OnBack(false);
            }
        }
    }

    public void OnHintDismiss()
    {
        SpecificAudioManager.Instance.OnButtonPress();
        HideAllTutorialHints();
        // Plays the button sound, hides all hints and goes back. OnDismiss uses the same path.
        MenuManager.Instance.OnBack(true);
    }

    public override void OnDismiss()
    {
        OnHintDismiss();
    }
}
