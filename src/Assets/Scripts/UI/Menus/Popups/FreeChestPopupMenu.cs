/*
 * Opens a free chest. SetChestResult stores the result, and the next OnEnable starts the chest
 * view with its gift list and then clears the stored result. A later enable without a new result
 * therefore leaves the view as it is. The popup goes back when OPEN_CHEST_STATE fires while it is
 * current, and a dismiss is passed to the chest as a pointer-down with no event data.
 */
using UnityEngine;
using UnityEngine.Events;

public class FreeChestPopupMenu : MenuScreen
{
    public PrefabInstance m_pObjParentOpenChest;
    private OpenChest m_pOpenChest;

    UnityAction<EventData> m_aOpenChestListener;

    private ChestBaseResult m_pChest;

    protected override void Awake()
    {
        base.Awake();

        PreInitForPrefabInstance();

        m_aOpenChestListener = new UnityAction<EventData>(OnOpenChestStateChanged);
        LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.OPEN_CHEST_STATE), m_aOpenChestListener);
    }

    private void PreInitForPrefabInstance()
    {
        if (m_pObjParentOpenChest != null && m_pOpenChest == null)
        {
            m_pOpenChest = m_pObjParentOpenChest.GetObject(false).GetComponent<OpenChest>();
        }
    }

    private void OnEnable()
    {
        PreInitForPrefabInstance();

        if (m_pChest != null && m_pOpenChest != null)
        {
            m_pOpenChest.Init(EChestType.FREE, 0, m_pChest.m_arrTotalByTypeGiftsList);
            // Clearing the stored result means each SetChestResult call starts the chest view only
            // once.
            m_pChest = null;
        }
    }

    private void OnOpenChestStateChanged(EventData ev)
    {
        if (MenuManager.Instance.GetCurrentScreenType() != m_eType)
        {
            return;
        }

        MenuManager.Instance.OnBack(false);
    }

    public void SetChestResult(ChestBaseResult res)
    {
        m_pChest = res;
    }

    public override void OnDismiss()
    {
        m_pOpenChest.OnPointerDown(null);
    }
}
