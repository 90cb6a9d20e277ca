/*
 * Shows a row of score chests. Each chest panel is resolved once from a prefab instance and given
 * its chest and outline sprites. Animator events at the end of the Fill and Release animations
 * send SAGA_WIN_MENU_STATE with the next results-menu state. The Release event also records a
 * chest-open statistic. DrawOnTop lifts the canvas above others, and SetEndCurrentAnimation jumps
 * the current animation near its end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelScoreChest : MonoBehaviour
{
    public Image m_pImgChest = null;
    public Image m_pImgChestOutline = null;


    /// <summary>
    /// A null image is skipped, so a panel may have just the chest or just the outline.
    /// </summary>
    public void Init(Sprite chest, Sprite outline)
    {        
        if (m_pImgChest != null)
        {
            m_pImgChest.sprite = chest;
        }

        if (m_pImgChestOutline != null)
        {
            m_pImgChestOutline.sprite = outline;
        }
    }
}

public class ScoreChestWidget : MonoBehaviour
{
    [Serializable]
    public class ScoreChestProperties
    {
        public PrefabInstance   m_pParent = null;
        public Sprite           m_pSpriteChest = null;
        public Sprite           m_pSpriteChestOutline = null;
    }
    /// <summary>
    /// One entry per chest, in display order; m_arrScoreChests is built in the same order.
    /// </summary>
    public List<ScoreChestProperties>   m_arrScoreChestsProperties = null;
    [HideInInspector]
    public List<PanelScoreChest> m_arrScoreChests = new List<PanelScoreChest>();



    Canvas                      m_pCanvas = null;

    Animator                    m_pAnimator = null;


    private void Awake()
    {
        m_pCanvas = GetComponent<Canvas>();

        m_pAnimator = GetComponent<Animator>();

        // The list is cleared before the first build. Awake runs before the first OnEnable, and
        // the Count guard then stops that OnEnable from adding the panels twice.
        m_arrScoreChests.Clear();
        PreInitForPrefabInstance();
    }


    private void OnEnable()
    {
        PreInitForPrefabInstance();

        // rebind dell'Animator
        m_pAnimator.enabled = false;
        // Switching the Animator off and on restarts it on every enable, even when the panels are
        // already built.
        m_pAnimator.enabled = true;
    }

    void PreInitForPrefabInstance()
    {
        if (m_arrScoreChests.Count > 0)
        {
            return;
        }

        for (int i = 0; i < m_arrScoreChestsProperties.Count; ++i)
        {
            PanelScoreChest panel = m_arrScoreChestsProperties[i].m_pParent.GetObject(false).GetComponent<PanelScoreChest>();
            panel.Init(m_arrScoreChestsProperties[i].m_pSpriteChest, m_arrScoreChestsProperties[i].m_pSpriteChestOutline);
            m_arrScoreChests.Add(panel);
        }

        // DOVE SI ORIGINA IL PROBLEMA ( non so )
        // se non faccio un rebind il valore precedente su unchecked non viene rimosso (con la scritta di unchecked)
        m_pAnimator.Rebind();
    }


    public void OnFillAnimEnded()
    {
        // chiamato a fine animazione Fill: chest chiusa
        EventData eventData = new EventData();
        // The event's valueInt carries the results-menu state to switch to, here the score chests
        // screen.
        eventData.valueInt = (int)SagaMazeWinResultsMenu.EState.SCORE_CHESTS_SCREEN;

        LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.SAGA_WIN_MENU_STATE), ref eventData);
    }

    public void OnPressAnimEnded()
    {

    }

    public void OnReleaseAnimEnded()
    {
        // chiamato a fine animazione Release: chest aperta
        EventData eventData = new EventData();
        // After the Release animation the results menu moves to the single reward screen.
        eventData.valueInt = (int)SagaMazeWinResultsMenu.EState.SINGLE_REWARD_SCREEN;

        LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.SAGA_WIN_MENU_STATE), ref eventData);

        // invio evento su apertura chest
        Statistics.OnEventSagaResultsChestOpen();
    }


    public void DrawOnTop(bool b)
    {
        if (m_pCanvas == null)
        {
            return;
        }

        if (b)
        {
            m_pCanvas.overrideSorting = true;
            // Sorting order 10 puts this canvas above canvases with a lower order while
            // overrideSorting is on. Turning the override off restores the inherited sorting.
            m_pCanvas.sortingOrder = 10;
        }
        else
        {
            m_pCanvas.overrideSorting = false;
        }
    }


    public void SetAnimatorTrigger(string trigger)
    {
        if (m_pAnimator == null)
        {
            return;

        }

        m_pAnimator.SetTrigger(trigger);
    }

    public void SetEndCurrentAnimation()
    {
        if (m_pAnimator == null)
        {
            return;

        }

        AnimatorStateInfo animState = m_pAnimator.GetCurrentAnimatorStateInfo(0);

        // Replays the current state on layer 0 from 80% of its length, so a skipped animation
        // still plays its final part.
        m_pAnimator.Play(animState.shortNameHash, 0, 0.8f);
    }
}
