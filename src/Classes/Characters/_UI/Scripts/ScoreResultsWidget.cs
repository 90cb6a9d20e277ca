/*
 * Shows the round score on the results screen and counts it up from 0 to the round total. The
 * animation event OnScoreCountPreviewAnimEnded tells the results menu to start the chest fill and
 * begins the count. After a two-frame wait, Update derives a per-second step from the score chest
 * bar's clip length. Update then adds that step each frame until the total is reached. CountEnd
 * snaps to the total, plays the score animation trigger and switches the score sounds.
 * EndCurrentAnimation skips straight to that end.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreResultsWidget : MonoBehaviour
{
    public enum ETriggersAnim
    {
        Idle            = 0,
        ScoreAnim       = 1,
        ScoreCountAnim  = 2, // parte della scritta Score animata
        Intro           = 3,
        Simple          = 4,
        Count,
    }
    public Text m_pTxtScore = null;

    private Animator m_pAnimator = null;

    /// <summary>
    /// Trigger hashes indexed by ETriggersAnim, computed in Awake from the enum names, so the
    /// animator triggers must carry the same names.
    /// </summary>
    int[] m_arrTriggersAnimatorScoreAndRays = new int[(int)ETriggersAnim.Count];


    enum ECountAnimState
    {
        None,
        Start,
        Anim
    }
    /// <summary>
    /// None means no counting, Start means waiting out the frame delay, and Anim means adding the
    /// step each frame.
    /// </summary>
    ECountAnimState m_eCountAnimState = ECountAnimState.None;

    /// <summary>
    /// Kept as a float so fractional per-frame steps accumulate; it is shown truncated to an int.
    /// </summary>
    float m_nScore = 0;
    float m_nStep = 0;


    const int NO_FRAMES_TO_WAIT = 2;
    int m_nNoFramesToWait = NO_FRAMES_TO_WAIT;



    private void Awake()
    {
        m_pAnimator = GetComponent<Animator>();

        // Each ETriggersAnim value below Count is hashed from its name.
        for(int i=0;i< (int)ETriggersAnim.Count; ++i)
        {
            m_arrTriggersAnimatorScoreAndRays[i] = Animator.StringToHash(((ETriggersAnim)i).ToString());
        }
    }

    public void SetAnimatorTrigger(ETriggersAnim trig)
    {
        if (m_pAnimator == null)
        {
            return;

        }
        if (!m_pAnimator.isActiveAndEnabled)
        {
            return;
        }

        // reset per tuiti i trigger
        for (int i = 0; i < m_arrTriggersAnimatorScoreAndRays.Length; ++i)
        {
            // Every trigger is reset before the new one is set, so only the latest request stays
            // pending.
            m_pAnimator.ResetTrigger(m_arrTriggersAnimatorScoreAndRays[i]);
        }

        m_pAnimator.SetTrigger(m_arrTriggersAnimatorScoreAndRays[(int)trig]);
    }


    private void OnEnable()
    {
        m_nScore = 0;
        m_eCountAnimState = ECountAnimState.None;
        m_nStep = 0.0f;
        // Each showing starts the count from 0.
        m_pTxtScore.text = m_nScore.ToString();
    }


    public void OnScoreCountPreviewAnimEnded()
    {
        // notifico fine animazioni "Score"
        EventData eventData = new EventData();
        // Tells the results menu to move to the score chests fill animation while the count-up
        // begins here.
        eventData.valueInt = (int)SagaMazeWinResultsMenu.EState.SCORE_CHESTS_FILL_ANIM;
        LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.SAGA_WIN_MENU_STATE), ref eventData);

        StartScoreCountAnim();
    }


    public void OnScoreSimpleAnimEnded()
    {
        // a fine animazione riattiva text sul valore corretto
        m_nScore = Logics.s_pRoundStaticRMSData.nTotalScore;
        m_pTxtScore.text = m_nScore.ToString();
    }




    public void StartScoreCountAnim()
    {
        m_eCountAnimState = ECountAnimState.Start;
        // The frame countdown restarts, so the first increment comes two Updates after this call.
        m_nNoFramesToWait = NO_FRAMES_TO_WAIT;

        SpecificAudioManager.Instance.PlayScoreAdd();
    }

    void Update()
    {
        if (m_eCountAnimState == ECountAnimState.None)
        {
            return;
        }

        // "ritardo" della valorizzazione per avere il giusto tempo di Idle collegato ad animazioni whool o altro
        if (m_eCountAnimState == ECountAnimState.Start)
        {
            m_nNoFramesToWait--;
            if (m_nNoFramesToWait <= 0)
            {
                m_eCountAnimState = ECountAnimState.Anim;

                // nuovo step di animazione in base alla durata dell'animazione effettiva
                float nDurata = 1.5f;
                if (MenuManager.Instance.GetCurrentScreenType() == EMenuScreenType.MENU_SCREEN_SAGA_MAZE_WIN_RESULTS)
                {
                    SagaMazeWinResultsMenu pMenu = MenuManager.Instance.Get_SagaMazeWinResultsMenu();

                    AnimatorClipInfo[] arrAnimInfo = pMenu.m_pScoreChestBar.GetAnimator().GetCurrentAnimatorClipInfo(0);
                    if (arrAnimInfo.Length > 0)
                    {
                        nDurata = arrAnimInfo[0].clip.length;
                    }
                }

                // Example: a total of 3000 over a 2 s clip gives 1500 per second, about 25 per
                // frame at 60 fps. With a total of 0 the step is 0, and the next Update ends the
                // count at once because 0 >= 0.
                m_nStep = 1.0f * Logics.s_pRoundStaticRMSData.nTotalScore / nDurata;
            }
        }
        else
        {
            // The count can overshoot the total by up to one frame's step; CountEnd then snaps it
            // back to the exact total.
            if (m_nScore >= Logics.s_pRoundStaticRMSData.nTotalScore)
            {
                CountEnd(); 
            }
            else
            {
                m_nScore += Time.deltaTime * m_nStep;
                SpecificAudioManager.Instance.PlayScoreAdd();
            }

            m_pTxtScore.text = ((int)m_nScore).ToString();
        }
    }



    void CountEnd()
    {
        // Snapping to the total covers both a finished count and a skip that arrives mid-count.
        m_nScore = Logics.s_pRoundStaticRMSData.nTotalScore;
        m_eCountAnimState = ECountAnimState.None;

        // The ScoreAnim trigger and the score sounds mark the end of counting.
        SetAnimatorTrigger(ETriggersAnim.ScoreAnim);
        m_pTxtScore.text = ((int)m_nScore).ToString();

        SpecificAudioManager.Instance.StopScoreAdd();
        SpecificAudioManager.Instance.OnScoreAnimation();
        SpecificAudioManager.Instance.PlayScoreLoop();
    }

    public void EndCurrentAnimation()
    {
        // Ends the current animation through UIUtils, then finishes the count immediately,
        // whatever state it was in.
        UIUtils.AnimatorEndCurrentAnimation(m_pAnimator, this, false);

        CountEnd();

        SpecificAudioManager.Instance.StopScoreAdd();
    }
}
