/*
 * Drives the score chest bar on the saga results screen. On enable it restarts the Animator and
 * writes the score target for each chest from SagaManager. The Fill and Release animation events
 * send SAGA_WIN_MENU_STATE with the next results-menu state. SetEndCurrentAnimation does not skip
 * at once: it arms a two-frame countdown that Update runs before calling
 * UIUtils.AnimatorEndCurrentAnimation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreChestsBar : MonoBehaviour
{
    [Serializable]
    public class ScoreChestInfo
    {
        public GameObject m_pObjChest = null;
        public Text m_pTxtScore = null;
        public Text m_pTxtTap = null;
    }
    /// <summary>
    /// One entry per chest. Entry i receives score i from the list returned for the current world
    /// and game.
    /// </summary>
    public List<ScoreChestInfo> m_arrScoreChestsInfo = null;



    Canvas                      m_pCanvas = null;

    Animator m_pAnimator = null;
    /// <summary>
    /// Exposed so ScoreResultsWidget can read the current clip length and time its score count-up
    /// to it.
    /// </summary>
    public Animator GetAnimator()
    {
        return m_pAnimator;
    }

    /// <summary>
    /// Set by SetEndCurrentAnimation and cleared by Update once the deferred skip has run.
    /// </summary>
    bool m_bEndCurrentAnimation = false;

    const int NO_FRAMES_TO_WAIT = 2;
    int m_nNoFramesToWait = NO_FRAMES_TO_WAIT;



    private void Awake()
    {
        m_pCanvas = GetComponent<Canvas>();

        m_pAnimator = GetComponent<Animator>();
    }


    private void OnEnable()
    {
        // rebind dell'Animator
        m_pAnimator.enabled = false;
        m_pAnimator.enabled = true;

        // A skip still pending from the previous showing is cancelled when the bar is enabled
        // again.
        m_bEndCurrentAnimation = false;


        // score
        List<int> arr = SagaManager.Instance.GetScoresForScoreChests(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID);
        // When SagaManager returns no list, the score texts keep their previous values.
        if (arr != null)
        {
            for (int i = 0; i < m_arrScoreChestsInfo.Count; ++i)
            {   
                m_arrScoreChestsInfo[i].m_pTxtScore.text = arr[i].ToString();
            }
        }        
    }

    void Update()
    {
        // in alcuni casi l'end corrente arriva troppo presto ( come ad esempio al termine della Pressed )
        // con 2 frame di attesa mi arriva nel punto giusto
        if (m_bEndCurrentAnimation)
        {          
            // Example: SetEndCurrentAnimation sets the counter to 2. The next Update makes it 1,
            // and the Update after that makes it 0, so the skip runs on the second frame.
            m_nNoFramesToWait--;
            if (m_nNoFramesToWait <= 0)
            {
                UIUtils.AnimatorEndCurrentAnimation(m_pAnimator, this, true);
                m_bEndCurrentAnimation = false;
            }
        }
    }

    public void OnFillAnimEnded()
    {
        // chiamato a fine animazione Fill: chest chiusa
        EventData eventData = new EventData();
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
            // Sorting order 10 puts this canvas above lower-ordered canvases while overrideSorting
            // is on.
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
        // Calling this again before the skip runs restarts the two-frame wait.
        m_bEndCurrentAnimation = true;
        m_nNoFramesToWait = NO_FRAMES_TO_WAIT;
    }
}
