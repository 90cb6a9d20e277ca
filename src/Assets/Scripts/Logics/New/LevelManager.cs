/*
 * Runs one round of a maze chase game as a Unity component. Its MyAwake, MyInit and MyUpdate are
 * called by an owner, and it advances the player, interactive, ghost and maze managers in fixed
 * time steps. It keeps score, lives, power-pellet blue time and the timed-level clock, and decides
 * when a round ends, the run is won or the game is over. Per-round values live in one
 * LevelManagerRMSData object that the save system reads and replaces, while run-wide values such
 * as total score, lives and the timed-level clock live in the static Logics.s_pRoundStaticRMSData.
 * Eating callbacks funnel into PelletEaten and AddScore, and a pause flag gates both the step loop
 * and input.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    // The lower the value, the more 'real' the game becomes.
    private const float TIME_STEP_UPDATE = 0.01667f;// Per second(60fps)

    /// <summary>
    /// Holds the per-round values that the properties below read and write, so replacing this
    /// object in LoadFromSave switches all of them at once.
    /// </summary>
    [HideInInspector]
    public LevelManagerRMSData m_pLevelManagerRMSData = new LevelManagerRMSData();

    public GameObject PrefabTextReady;
    /// <summary>
    /// Stays null until MyInitOnUpdate instantiates PrefabTextReady on the first MyUpdate;
    /// OnClosePopup checks for that null.
    /// </summary>
    [HideInInspector]
    public TextReady textReady;

    public GameObject PrefabTextGameOver;
    /// <summary>
    /// Set in MyInitOnUpdate; shown when the last life is lost or when the timed-level clock runs
    /// out.
    /// </summary>
    [HideInInspector]
    public TextGameOver textGameOver;

    /// <summary>
    /// Delegate registered for the INPUT_DONE logic event in MyInit; each input reaches
    /// On_InputDone through it.
    /// </summary>
    private UnityEngine.Events.UnityAction<EventData> aInputDoneListener;

    /// <summary>
    /// True until the first MyUpdate runs MyInitOnUpdate, which clears it, so that one-time setup
    /// runs exactly once inside the update loop rather than in MyInit.
    /// </summary>
    private bool bExecuteMyInitOnUpdate = true;
    private bool m_bLoadFromSave;               // flag = true if the round data is loaded from save
    /// <summary>
    /// Set by TryResumeGame and consumed on the next MyUpdate, which calls OnResumeGame and clears
    /// it, so resuming always happens inside the update loop.
    /// </summary>
    private bool m_bShouldResumeGame;
    /// <summary>
    /// Counts down by real step time in the tutorial part of StepUpdate and is held at zero; other
    /// code sets it through fTunnelHintDisplayTimer.
    /// </summary>
    private float m_fTunnelHintDisplayTimer = 0f;
    /// <summary>
    /// Seconds spent in the WAITING state during tutorial round 0; reset whenever the player leaves
    /// WAITING.
    /// </summary>
    private float m_fTutorialSwipeHintTime = 0f;
    /// <summary>
    /// Seconds since a pellet was last eaten in a tutorial stage; PelletEaten resets it, and
    /// passing GetTutorialEatAllTime shows the eat-all hint.
    /// </summary>
    private float m_fTutorialEatAllTime = 0f;
    /// <summary>
    /// True between OnShowPopup and OnClosePopup; MyInitOnUpdate hides the Ready text while it is
    /// set.
    /// </summary>
    private bool m_bShowPopup = false;
    /// <summary>
    /// Guards OnGameOverFinishedTimeToShow so the continue popup is requested once; OnResumeGame
    /// clears it when play resumes after a game over or a round end.
    /// </summary>
    public bool m_bGameOverFinishedTimeToShow = false;

    /// <summary>
    /// Raised through GenerateGameObjectiveEvent after every AddScore and after each fruit, bonus
    /// fruit pellet or ghost kill, so objective displays can refresh. The event is static, so
    /// handlers are shared by all instances.
    /// </summary>
    public delegate void GameObjectiveAction();
    public static event GameObjectiveAction OnGameObjectiveAction;

    // for the background which displays the necklace
    public delegate void ScoreAction();
    public static event ScoreAction OnScoreAction;

    /// <summary>
    /// Raised from MyAwake through GenerateStageEvent.
    /// </summary>
    public delegate void RefreshStage();
    public static event RefreshStage OnRefreshStage;

    /// <summary>
    /// This class never raises it itself; it fires only when other code calls the public
    /// GenerateSwipeAnimationEvent.
    /// </summary>
    public delegate void RefreshSwipeAnimation();
    public static event RefreshSwipeAnimation OnRefreshSwipeAnimation;

    // ---------------------------------------
    // Game play vars

    public bool gameIsInPause
    {
        // The pause flag lives in the save data, so a loaded save restores whether the round was
        // paused.
        get { return m_pLevelManagerRMSData.m_gameIsInPause; }
        set { m_pLevelManagerRMSData.m_gameIsInPause = value; }
    }

    public int crtLevelRound
    {
        // Index of the stage being played; MyAwake sets it from nRoundToStart, and StartNextRound
        // compares it to the stage count.
        get { return m_pLevelManagerRMSData.m_crtLevelRound; }
        set { m_pLevelManagerRMSData.m_crtLevelRound = value; }
    }

    public int crtRoundScore
    {
        get { return m_pLevelManagerRMSData.m_crtRoundScore; }
        set { m_pLevelManagerRMSData.m_crtRoundScore = value; }
    }

    public int totalNumOfPelletsToEat
    {
        // Zero or less means not counted yet; MyInitOnUpdate then fills it from the interactive
        // manager's pellet count.
        get { return m_pLevelManagerRMSData.m_totalNumOfPelletsToEat; }
        set { m_pLevelManagerRMSData.m_totalNumOfPelletsToEat = value; }
    }

    public int crtNumOfPelletsEaten
    {
        get { return m_pLevelManagerRMSData.m_crtNumOfPelletsEaten; }
        set { m_pLevelManagerRMSData.m_crtNumOfPelletsEaten = value; }
    }
    public int crtNumOfPelletsNotEaten
    {
        // Derived and never stored: for example, 240 to eat with 235 eaten gives 5. The tutorial
        // eat-all hint stops once it reaches zero.
        get { return totalNumOfPelletsToEat - crtNumOfPelletsEaten; }
    }

    public float blueTimeTimer
    {
        // Seconds of power-pellet blue time left; a positive value means ghosts are frightened,
        // and EndBlueTime sets it to -1.
        get { return m_pLevelManagerRMSData.m_blueTimeTimer; }
        set { m_pLevelManagerRMSData.m_blueTimeTimer = value; }
    }

    private int numberOfGhostKilled //number of ghost reset to 0 when pacman eat a power pellet
    {
        // OnGhostDied uses this count minus one as the index into the ghost-eaten score list, so
        // successive kills in one blue time move up the list.
        get { return m_pLevelManagerRMSData.m_numberOfGhostKilled; }
        set { m_pLevelManagerRMSData.m_numberOfGhostKilled = value; }
    }

    private float lastStepTime//used for step delatime
    {
        // Real time carried over between frames that has not yet filled a whole step;
        // StartGamePause zeroes it.
        get { return m_pLevelManagerRMSData.m_lastStepTime; }
        set { m_pLevelManagerRMSData.m_lastStepTime = value; }
    }

    public bool pacmanShowed//used to show the pacman if he get the skill invisible
    {
        get { return m_pLevelManagerRMSData.m_pacmanShowed; }
        set { m_pLevelManagerRMSData.m_pacmanShowed = value; }
    }

    public bool isATimedLevel
    {
        // Stored in the static round data, not in m_pLevelManagerRMSData, so it is not part of
        // what PrepareForSave returns.
        get { return Logics.s_pRoundStaticRMSData.m_bIsATimedLevel; }
        set { Logics.s_pRoundStaticRMSData.m_bIsATimedLevel = value; }
    }
    public float timedLevelTimer
    {
        // Seconds left on a timed level. StepUpdate counts it down in real step time and, once the
        // player reaches END, turns what is left into points.
        get { return Logics.s_pRoundStaticRMSData.m_fTimedLevelTimer; }
        set { Logics.s_pRoundStaticRMSData.m_fTimedLevelTimer = value; }
    }

    // ---------------------------------------

    public void MyAwake()
    {
        // The round index comes from the static round data that StartRound sets before the logic
        // objects are rebuilt.
        crtLevelRound = Logics.s_pRoundStaticRMSData.nRoundToStart;

        Logics.GetGameplayDataManager().PrepareData();

        // Necklaces in the background
        GenerateStageEvent();
    }

    public void MyInit()
    {
        aInputDoneListener = new UnityEngine.Events.UnityAction<EventData>(On_InputDone);
        // Every INPUT_DONE event goes to On_InputDone, which caches the swipe or forwards it
        // depending on the pause state.
        LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.INPUT_DONE), aInputDoneListener);

        // There are three cases. A saved round replaces the per-round data and sets
        // m_bLoadFromSave, so MyInitOnUpdate keeps its score. A fresh first round resets run-wide
        // stats, lives, total score, hat and reward totals. Any later round keeps them, so lives
        // and total score carry over between rounds.
        if (Logics.LoadRoundDataFromRMS())
        {
            // LOAD FROM SAVE!
            LoadFromSave(Logics.GetLevelManagerRMSDataFromRMS());
            m_bLoadFromSave = true;
        }
        else if (crtLevelRound == Logics.s_pRoundStaticRMSData.nFirstRound)
        {
            Logics.s_pRoundStaticRMSData.pGameplayStatsRMSData = new GameplayStatsRMSData();
            Logics.s_pRoundStaticRMSData.m_bGoalJustCompleted = false;
            Logics.s_pRoundStaticRMSData.nNumberOfContinues = 0;
            Logics.s_pRoundStaticRMSData.nNumberOfFreeContinues = 0;
            Logics.s_pRoundStaticRMSData.nPacmanCrtLifesNum = Logics.GetGameplayDataManager().GetStartNumberOfLives();
            Logics.s_pRoundStaticRMSData.nTotalScore = 0;
            Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets = 0;
            Logics.s_pRoundStaticRMSData.nHatMagicianNbOfSpellsStacked = 0;
            Logics.s_pRoundStaticRMSData.pScoreChestResult = null;
            Logics.s_pRoundStaticRMSData.arrTotalByTypeDropRewardsList = new System.Collections.Generic.List<EntityInventoryBase>();
            Logics.s_pRoundStaticRMSData.arrTotalByTypeDropRewardsList.Clear();
            pacmanShowed = false;
        }
    }

    public LevelManagerRMSData PrepareForSave()
    {
        return m_pLevelManagerRMSData;
    }

    public void LoadFromSave(LevelManagerRMSData pLevelManagerRMSData)
    {
        // After this call, every property backed by the round data reads the loaded values; MyInit
        // calls it before the first MyUpdate, so MyInitOnUpdate sees the loaded pellet counts.
        m_pLevelManagerRMSData = pLevelManagerRMSData;
    }

    // Executed once on the first MyUpdate
    public void MyInitOnUpdate()
    {
        // Runs on the first MyUpdate only. The Ready and Game Over texts are parented under the
        // Logics object.
        textGameOver = Instantiate(PrefabTextGameOver, LogicsManager.Instance.GetLogics().gameObject.transform).GetComponent<TextGameOver>();
        textReady = Instantiate(PrefabTextReady, LogicsManager.Instance.GetLogics().gameObject.transform).GetComponent<TextReady>();

        // A loaded save already holds a pellet total, so counting happens only when none is
        // stored; the eaten count is reset along with it so crtNumOfPelletsNotEaten starts at the
        // full total.
        if (totalNumOfPelletsToEat <= 0)
        {
            crtNumOfPelletsEaten = 0;
            totalNumOfPelletsToEat = LogicsManager.Instance.GetLogics().pInteractiveManager.GetTotalNumOfPellets();
        }

        // A fresh round starts its round score at zero. A timed level also gets its timer object
        // and, while that tutorial is still active, its explanation popup.
        if (!m_bLoadFromSave)
        {
            crtRoundScore = 0;

            // Used to init some vars
            if (isATimedLevel)
            {
                LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveTimer();

                if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.TIMED_LEVEL))
                    TutorialGameplayVariationPopupMenu.Show(ETutorialType.TIMED_LEVEL);
            }
        }

        // Every round starts paused, with the step loop and LateUpdate input idle until something
        // calls EndGamePause.
        StartGamePause();

        // Only a brand-new run plays the new-game audio and hides the ghosts and the player for
        // the long Ready sequence; later rounds and loaded saves get the short Ready variant.
        if (crtLevelRound == Logics.s_pRoundStaticRMSData.nFirstRound && !m_bLoadFromSave)
        {
            SpecificAudioManager.Instance.OnNewGameStart();

            textReady.ShowForLevelRoundStart(true);

            LogicsManager.Instance.GetLogics().pGhostsManager.HideGhosts();
            LogicsManager.Instance.GetLogics().pPacman.SetVisibility(false);
        }
        else
        {
            textReady.ShowForLevelRoundStart(false);
        }

        bExecuteMyInitOnUpdate = false;

        // A loaded save or an open popup hides the Ready text at once; in the popup case,
        // OnClosePopup shows it again.
        if (m_bLoadFromSave || m_bShowPopup)
        {
            LogicsManager.Instance.GetLogics().pLevelManager.textReady.Hide();
        }
    }

    public void RestartAfterPacmanDied()
    {
        // This class calls it only when at least one life remains (see OnPacManDeathAnimEnded), so
        // here the count drops to zero at most.
        RemoveLife();

        // Fire objects that frighten or kill ghosts are reset, so no fire state carries over into
        // the restarted attempt.
        LogicsManager.Instance.GetLogics().pInteractiveManager.ResetAllInteractiveObject(EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS, true);
        LogicsManager.Instance.GetLogics().pInteractiveManager.ResetAllInteractiveObject(EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF, true);
        LogicsManager.Instance.GetLogics().pInteractiveManager.ResetAllInteractiveObject(EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF, true);
        LogicsManager.Instance.GetLogics().pInteractiveManager.ResetAllInteractiveObject(EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS, true);

        LogicsManager.Instance.GetLogics().pGhostsManager.ResetAfterPacmanDeath();
        LogicsManager.Instance.GetLogics().pPacman.ResetAfterDying();

        // Pauses again and shows the short Ready text; pellets eaten and score are kept.
        StartGamePause();

        textReady.ShowForLevelRoundStart(false);
    }

    public void OnReadyToStart()
    {
        // Releases the player and unfreezes the ghosts when the Ready sequence ends.
        LogicsManager.Instance.GetLogics().pPacman.OnReadyToStart();
        LogicsManager.Instance.GetLogics().pGhostsManager.SetFreezeGhostsInPosition(false);
    }

    // -------------------------------------------

    void LateUpdate()
    {
        // Input is processed in LateUpdate, after the frame's updates, and only while the managers
        // exist and play is not paused.
        if (LogicsManager.Instance.GetLogics() == null || !LogicsManager.Instance.GetLogics().AreManagersInitialized())
            return;

        if (IsGameInPause())
        {
            return;
        }

        LogicsManager.Instance.GetLogics().pGameplayInput.MyLateUpdate();
    }

    // Update is called once per frame
    public void MyUpdate()
    {
        // MyUpdate is called by the owner, not by Unity; the first call finishes setup in
        // MyInitOnUpdate.
        if (bExecuteMyInitOnUpdate)
            MyInitOnUpdate();

        // A resume requested through TryResumeGame is applied here, before stepping, so it acts on
        // this frame.
        if (m_bShouldResumeGame)
        {
            OnResumeGame();
            m_bShouldResumeGame = false;
        }

        if (!IsGameInPause())
        {
            // Real time accumulates and is spent in whole steps of TIME_STEP_UPDATE, and the
            // remainder carries over. Example: 0.05 s gives floor(0.05 / 0.01667) = 2 steps and
            // carries about 0.01666 s.
            lastStepTime += Time.deltaTime;
            if (lastStepTime >= TIME_STEP_UPDATE)
            {
                int nMul = Mathf.FloorToInt(lastStepTime / TIME_STEP_UPDATE);
                lastStepTime -= nMul * TIME_STEP_UPDATE;

                for (int idx = 0; idx < nMul; idx++)
                {
                    // Each step passes the scaled time (step times the global speed multiplier)
                    // for movement, and the fixed step as real time for clocks, so a speed change
                    // never shortens the timed-level clock or blue time.
                    if (Logics.GetGameplayDataManager() != null)
                        StepUpdate(TIME_STEP_UPDATE * Logics.GetGameplayDataManager().GetGlobalSpeedMultiplier(), TIME_STEP_UPDATE);
                }
            }
        }
    }

    /// <summary>
    /// Public access to the tutorial tunnel-hint timer, which StepUpdate counts down.
    /// </summary>
    public float fTunnelHintDisplayTimer
    {
        get { return m_fTunnelHintDisplayTimer; }
        set { m_fTunnelHintDisplayTimer = value; }
    }

    /// <summary>
    /// One fixed simulation step. The timed-level clock is handled first. Then, unless a timed
    /// level has run out, the blue-time timer and the player, interactive, ghost and maze managers
    /// advance in that order. Tutorial hints come last.
    /// </summary>
    void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
    {
        //Timed levels use the real time step
        if (isATimedLevel)
        {
            // Once the player reaches END, each step turns up to one second of leftover clock into
            // points. Example: 2.5 s at 100 points per second pays +100, +100, then +50 over three
            // steps, leaving 0.
            if(LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.END)
            {
                float fPointsPerSecond = Logics.GetGameplayDataManager().GetPointsPerSecondsForTimedLevel();
                // With no points per second set, the leftover time is dropped instead of paid out.
                if(fPointsPerSecond <= 0f)
                {
                    timedLevelTimer = 0f;
                }
                if (timedLevelTimer > 0f)
                {
                    if (timedLevelTimer > 1f)
                    {
                        timedLevelTimer--;
                        AddScore((int)fPointsPerSecond);
                    }
                    else
                    {
                        AddScore((int)(fPointsPerSecond * timedLevelTimer));
                        timedLevelTimer = 0f;
                    }
                }
            }
            else
            {

                float fOldValue = timedLevelTimer;
                // The clock stands still while a Zeus hat stun is active, and it only runs while
                // the player is visible, so it does not run while the player is hidden for the
                // first-round Ready sequence.
                if (Logics.s_pRoundStaticRMSData.eSelectedHatType != EHatType.HAT_ZEUS || LogicsManager.Instance.GetLogics().pPacman.effectZeusHatStunTime <= 0f)
                {
                    if (LogicsManager.Instance.GetLogics().pPacman.isVisible)
                    {
                        timedLevelTimer -= fRealStepDeltaTime;
                    }
                    if (timedLevelTimer < 0f) timedLevelTimer = 0f;
                }

                // A warning sound plays in the last ten seconds, once for each whole second
                // crossed. Example: going from 10.005 to 9.988 changes the integer part from 10 to
                // 9 and fires it.
                if (timedLevelTimer <= 10f && timedLevelTimer > 0f && (int)fOldValue != (int)timedLevelTimer)
                {
                    SpecificAudioManager.Instance.OnTimedLevelsTimeWarning();
                }

                //The level will just end next time pacman is about to be stopped by a wall or when complete current path
                if (LogicsManager.Instance.GetLogics().pLevelManager.timedLevelTimer <= 0f && LogicsManager.Instance.GetLogics().pPacman.isVisible)
                {
                    // Only MOVING, WAITING and NULL end the level here; in other states, such as
                    // DYING, the check waits. Ghosts and the player animation are frozen, and Game
                    // Over replaces the Ready text.
                    if (LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.MOVING
                        || LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.WAITING
                        || LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.NULL)
                    {
                        {
                            //game Over
                            LogicsManager.Instance.GetLogics().pGhostsManager.SetFreezeGhostsInPosition(true);

                            // HACK: disable anim event as to avoid game error
                            LogicsManager.Instance.GetLogics().pPacman.animManager.SetFreeze(true);

                            LogicsManager.Instance.GetLogics().pLevelManager.textReady.Hide();
                            LogicsManager.Instance.GetLogics().pLevelManager.textGameOver.Show();
                        }
                    }
                }
            }
        }

        // The world keeps stepping unless a timed level has run out. DYING, NULL and END are
        // exceptions, so a death or the end sequence can play out; in any other state an expired
        // clock freezes everything.
        if (!isATimedLevel || timedLevelTimer > 0f || LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.DYING || LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.NULL || LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.END)
        {
            // Timers
            if (blueTimeTimer > 0)
            {
                // Blue time stands still while the ghost-death freeze is on.
                if (!LogicsManager.Instance.GetLogics().pGhostsManager.IsGhostDeathFreezeOn())
                {
                    if (!PacMan.DEBUG_NOT_KILLING)
                        blueTimeTimer -= fRealStepDeltaTime;
                }

                // Checked on every step, so blue time ends on the first step where the timer
                // reaches zero or below.
                if (blueTimeTimer <= 0.0f)
                    EndBlueTime();
            }

            LogicsManager.Instance.GetLogics().pPacman.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);
            LogicsManager.Instance.GetLogics().pInteractiveManager.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);
            LogicsManager.Instance.GetLogics().pGhostsManager.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);
            LogicsManager.Instance.GetLogics().pStageMaze.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);
        }

        // Tutorial hints run only in tutorial stages while the player is visible.
        if (LogicsManager.Instance.GetLogics() != null && Logics.IsTutorialStage() && LogicsManager.Instance.GetLogics().pPacman != null && LogicsManager.Instance.GetLogics().pPacman.isVisible)
        {
            // With every pellet eaten, the eat-all timer stays at zero. Otherwise it grows by real
            // time, and once past the configured limit it resets and shows the eat-all hint again,
            // so the hint repeats at that interval while pellets remain.
            if (crtNumOfPelletsNotEaten <= 0)
            {
                m_fTutorialEatAllTime = 0f;
            }
            else if (m_fTutorialEatAllTime > Logics.GetGameplayDataManager().GetTutorialEatAllTime())
            {
                m_fTutorialEatAllTime = 0f;
                PlayerProgressManager.ResetTutorialEntity(ETutorialType.SAGA_LEVEL_1_V2_EAT_ALL_HINT);
                TutorialGameplayPopupMenu.Show(ETutorialType.SAGA_LEVEL_1_V2_EAT_ALL_HINT);
            }
            else
            {
                m_fTutorialEatAllTime += fRealStepDeltaTime;
            }

            // Counts down, then holds at zero.
            if (fTunnelHintDisplayTimer > 0f)
            {
                fTunnelHintDisplayTimer -= fRealStepDeltaTime;
            }
            else
            {
                fTunnelHintDisplayTimer = 0f;
            }

            // Self updating text hint depending on the game conditions
            if (Logics.s_pRoundStaticRMSData.nRoundToStart == 0)
            {
                // In tutorial round 0, the swipe hint appears after the player has waited longer
                // than the configured swipe-hint time; leaving WAITING resets the wait.
                if (LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.WAITING)
                {
                    if (m_fTutorialSwipeHintTime > Logics.GetGameplayDataManager().GetTutorialSwipeHintTime())
                    {
                        TutorialGameplayPopupMenu.Show(ETutorialType.SAGA_LEVEL_1_V2_SWIPE_HINT);
                    }
                    else
                    {
                        m_fTutorialSwipeHintTime += fRealStepDeltaTime;
                    }
                }
                else
                {
                    m_fTutorialSwipeHintTime = 0f;
                }
            }

            // Tutorial round 1 shows the lose-life hint while the player is in DYING.
            if (Logics.s_pRoundStaticRMSData.nRoundToStart == 1 && LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.DYING)
            {
                TutorialGameplayPopupMenu.Show(ETutorialType.SAGA_LEVEL_1_V2_LOSE_LIFE_HINT);
            }
        }
    }

    void On_InputDone(EventData pEventData)
    {
        // valueInt carries a GameplayInput.InputTypes value.
        GameplayInput.InputTypes eInputType = (GameplayInput.InputTypes)pEventData.valueInt;

        // While paused, a swipe made during the Ready text's BLINK or IDLE state is cached on the
        // player for when play starts; other input during a pause is dropped.
        if (IsGameInPause())
        {
            if ((textReady.crtState == TextReady.EStates.BLINK || textReady.crtState == TextReady.EStates.IDLE)
                && GameplayInput.IsInputSwipe(eInputType))
            {
                LogicsManager.Instance.GetLogics().pPacman.SetCachedInput(eInputType);
            }
            return;
        }

        LogicsManager.Instance.GetLogics().pPacman.On_InputDone(eInputType);
    }

    public void StartGamePause()
    {
        // Clears leftover step time so play resumes from an empty accumulator.
        lastStepTime = 0.0f;
        gameIsInPause = true;
    }

    public void EndGamePause()
    {
        gameIsInPause = false;
    }

    public bool IsGameInPause()
    {
        return gameIsInPause;
    }

    public void TryResumeGame()
    {
        SpecificAudioManager.Instance.OnFromMenuToGameplay();
        // The resume is deferred: OnResumeGame runs on the next MyUpdate.
        m_bShouldResumeGame = true;
    }

    void OnResumeGame()
    {
        // There are three outcomes. A pending game over (no lives left while DYING, or a timed
        // level out of time and not at END) unpauses and runs the Game Over text's end-idle
        // handler. A round with every pellet eaten unpauses and ends the round. Anything else
        // replays the Ready text's after-pause sequence.
        if ((GetCrtLifesNum() <= 0 && LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.DYING)
            || (isATimedLevel && timedLevelTimer <= 0f && LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() != PacManStatesManager.EStateTypes.END))
        {
            m_bGameOverFinishedTimeToShow = false;
            textReady.Hide();
            EndGamePause();
            SpecificAudioManager.Instance.OnStartAftertextReady();
            textGameOver.OnAnimEventEndIdle();
        }
        else if (crtNumOfPelletsEaten >= totalNumOfPelletsToEat)
        {
            m_bGameOverFinishedTimeToShow = false;
            textReady.Hide();
            EndGamePause();
            SpecificAudioManager.Instance.OnStartAftertextReady();
            OnRoundEnded();
        }
        else
        {
            textReady.ShowAfterPause();
        }

        SpecificAudioManager.Instance.OnFromMenuToGameplay();
    }

    public void OnShowPopup()
    {
        // The flag also makes MyInitOnUpdate hide the Ready text if the popup opens before setup
        // has finished.
        m_bShowPopup = true;

        // Stop the game when a popup is shown
        LogicsManager.Instance.GetLogics().pLevelManager.StartGamePause();
    }

    public void OnClosePopup()
    {
        m_bShowPopup = false;

        // Before MyInitOnUpdate has run there is no Ready text, so play is unpaused directly;
        // otherwise the Ready text runs its after-pause sequence.
        if (textReady == null)
        {
            EndGamePause();
        }
        else
        {
            textReady.Hide();
            textReady.ShowAfterPause();
        }
    }

    public void OnRoundEnded()
    {
        // Every manager is told the round ended before the audio plays. In classic mode, a newly
        // completed tier shows its chest.
        LogicsManager.Instance.GetLogics().pPacman.OnRoundEnded();
        LogicsManager.Instance.GetLogics().pGhostsManager.OnRoundEnded();
        LogicsManager.Instance.GetLogics().pInteractiveManager.OnRoundEnded(false);
        LogicsManager.Instance.GetLogics().pStageMaze.OnRoundEnded();

        SpecificAudioManager.Instance.OnRoundEnded();

        if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_CLASSIC)
        {
            if (GlobalDataManager.classicTiers.IsNewTierCompleted(crtLevelRound))
            {
                MenuManager.Instance.Get_GameScreenMenu().ShowClassicTierChest();
                return;
            }
        }
    }

    // next round
    public void StartRound(int roundIdx)
    {
        // Clears the save so the old round data is not loaded, records the round index that
        // MyAwake will read, then tears down and rebuilds the logic objects.
        Logics.ResetGameplaySave(false);
        Logics.s_pRoundStaticRMSData.SetRoundToStart(roundIdx);

        LogicsManager.Instance.DestroyLogicsObject();
        LogicsManager.Instance.StartLevel(false);
    }

    public void StartNextRound()
    {
        MenuManager.Instance.Get_GameScreenMenu().HideClassicTierChest();

        // Checking if it's the last round of the game
        if (crtLevelRound < Logics.GetGameplayDataManager().GetNumberOfStages() - 1)
        {
            // Rounds run from 0 to the stage count minus one: with 5 stages, finishing round 3
            // starts round 4, and finishing round 4 wins. The load flag is cleared so the next
            // round starts fresh.
            Logics.s_pRoundStaticRMSData.bLoadRoundDataFromRMS = false;
            StartRound(crtLevelRound + 1);
        }
        else
        {
            //win!
            OnGameWin();
        }
    }

    void OnGameWin()
    {
        // Records the win for classic tiers, unlocks the worn hat if it is still locked, commits
        // the drop rewards gathered this run, and clears the score chest before any saga result is
        // computed.
        GlobalDataManager.classicTiers.OnWin();

        if (Logics.s_pRoundStaticRMSData.eSelectedHatType != EHatType.HAT_NONE)
            if (!PlayerProgressManager.IsHatUnlocked(Logics.s_pRoundStaticRMSData.eSelectedHatType))
                PlayerProgressManager.UnlockHat(Logics.s_pRoundStaticRMSData.eSelectedHatType);

        PlayerProgressManager.ResetEntityInventoryAmountUpdateAll();

        Logics.s_pRoundStaticRMSData.UpdateInventoryWithDropRewardsList();

        Logics.s_pRoundStaticRMSData.pScoreChestResult = null;

        if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
        {
            // Saga bookkeeping: the maze is marked complete, and its old completion and objective
            // values decide which one-time events fire.
            SagaMazeRMSData pSagaMazeRMSData = SagaManager.GetSagaMazeRMS(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID);
            GameObjective pSagaGameObjective = (Logics.GetGameplayDataManager().m_pGameMazeEntity as SagaMazeEntity).m_arrGameObjectives[0];

            // Only objective index 0 is read or updated here.
            bool bOldObjectiveCompleted = pSagaMazeRMSData.m_arrGameObjectivesCompleted[0] != 0;
            bool bOldMazeCompleted = pSagaMazeRMSData.m_bIsMazeCompleted;
            pSagaMazeRMSData.m_bIsMazeCompleted = true;

            SurveyEntity pSurveyEntity = GlobalDataManager.economyData.m_pSurveyEntity;
            // A survey popup is forced only on the first completion of a maze that matches a
            // survey trigger's chapter and level.
            if (bOldMazeCompleted != pSagaMazeRMSData.m_bIsMazeCompleted && pSurveyEntity != null)
            {
                foreach (SurveyTrigger surveyTrigger in pSurveyEntity.m_arrTriggers)
                {
                    if (surveyTrigger.m_nChapterIdTrigger == Logics.s_pRoundStaticRMSData.nWorldID && surveyTrigger.m_nLevelIdTrigger == Logics.s_pRoundStaticRMSData.nGameID)
                    {
                        PlayerProgressManager.bForceShowSurveyPopup = true;
                        break;
                    }
                }
            }

            // Every win that meets the target increments the completion counter, while the economy
            // statistics fire only the first time.
            if (pSagaGameObjective.GetProgress() >= pSagaGameObjective.m_nTarget)
            {
                Logics.s_pRoundStaticRMSData.m_bGoalJustCompleted = true;
                pSagaMazeRMSData.m_arrGameObjectivesCompleted[0]++;

                if (!bOldObjectiveCompleted)
                {
                    Statistics.SetProductType(Statistics.EProductType.LEVEL_END);
                    Statistics.OnEventTransaction(true, Logics.s_pRoundStaticRMSData.nWorldID, 1);
                    Statistics.OnEventInventoryAll(true);
                }
            }

            // If a next world exists, its unlock state is refreshed. A first completion of this
            // world's last level while the next world is still locked logs the gate and re-arms
            // the gate hint.
            int nNextWorldIdx = Logics.s_pRoundStaticRMSData.nWorldID + 1;
            if (nNextWorldIdx < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList.Length)
            {
                SagaManager.Instance.CheckWorldUnlocked(nNextWorldIdx);
                if (!bOldMazeCompleted && Logics.s_pRoundStaticRMSData.nGameID == (GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[Logics.s_pRoundStaticRMSData.nWorldID].m_arrLevels.m_arrSagaMazeEntityList.Length - 1))
                {
                    if (!SagaManager.Instance.IsWorldUnlocked(nNextWorldIdx))
                    {
                        Statistics.OnEventGateStatus(nNextWorldIdx);
                        PlayerProgressManager.ResetTutorialEntity(ETutorialType.SAGA_GATE_LAST_LEVEL_CLEARED_AND_NOT_ENOUGH_PIZZA_HINT);
                    }
                }
            }

            // The score chest is based on the run's total score, and its gifts join the run's drop
            // reward totals.
            Logics.s_pRoundStaticRMSData.pScoreChestResult = SagaManager.Instance.GetScoreChestGifts(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID, Logics.s_pRoundStaticRMSData.nTotalScore);
            Logics.s_pRoundStaticRMSData.AddToTotalByTypeDropRewardsList(Logics.s_pRoundStaticRMSData.pScoreChestResult.m_arrTotalByTypeGiftsList);

            Statistics.OnEventGameEnded(EEndGameType.WIN, bOldObjectiveCompleted, pSagaMazeRMSData.m_arrGameObjectivesCompleted[0] != 0);
        }
        else if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_CLASSIC)
        {
            Statistics.OnEventGameEnded(EEndGameType.WIN, false, false);

            PlayerProgressManager.nClassicHighScore = Mathf.Max(Logics.s_pRoundStaticRMSData.nTotalScore, PlayerProgressManager.nClassicHighScore);
        }

        // The game type is read before the save reset and teardown, and the screen choice below
        // uses this copy.
        EGameType eGameType = Logics.s_pRoundStaticRMSData.eGameType;

        Logics.ResetGameplaySave(false);

        LogicsManager.Instance.DestroyLogicsObject();

        if (eGameType == EGameType.GAME_TYPE_SAGA)
        {
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_WIN_RESULTS, false, true);
        }
        else
        {
            MenuManager.Instance.Get_ClassicResultsMenu().m_eEndGameType = EEndGameType.WIN;
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_CLASSIC_RESULTS, false, true);
        }

        SpecificAudioManager.Instance.OnFromGameplayToMenu();
    }

    public void OnEndBlinkingIsFinished()
    {
        // We reached here with all pellets eaten, so go to the next round
        StartNextRound();
    }

    public void AddScore(int score)
    {
        // oldTotalScore is captured before adding, so the bonus-life check below can compare
        // quotients.
        int oldTotalScore = Logics.s_pRoundStaticRMSData.nTotalScore;

        crtRoundScore += score;
        Logics.s_pRoundStaticRMSData.nTotalScore += score;
        Logics.gameplayStatsRMSData.m_nScore += score;

        // A bonus life is granted each time the run total crosses a multiple of
        // GetBonusLifeMinScore, which is a divisor here and must be non-zero. With 10000, going
        // from 9900 to 10100 moves the quotient from 0 to 1 and adds one life; one large gain can
        // add several.
        int scoreBonusLifeCoeff = oldTotalScore / Logics.GetGameplayDataManager().GetBonusLifeMinScore();
        int newScoreBonusLifeCoeff = Logics.s_pRoundStaticRMSData.nTotalScore / Logics.GetGameplayDataManager().GetBonusLifeMinScore();

        if (newScoreBonusLifeCoeff > scoreBonusLifeCoeff)
        {
            AddLifes(newScoreBonusLifeCoeff - scoreBonusLifeCoeff);
        }

        // Both events fire on every call, including a score of zero.
        GenerateGameObjectiveEvent();
        GenerateScoreEvent();
    }

    public void OnUnlockHatTriggerEaten(EInteractiveObjectType eUnlockHatTrigger, int nTileId)
    {
        // Only the four unlock-hat triggers map to a hat; any other type leaves HAT_NONE.
        EHatType eHatType = EHatType.HAT_NONE;

        switch (eUnlockHatTrigger)
        {
            case EInteractiveObjectType.UNLOCK_HAT_PIRATE:
                eHatType = EHatType.HAT_PIRATE;
                break;
            case EInteractiveObjectType.UNLOCK_HAT_ZEUS:
                eHatType = EHatType.HAT_ZEUS;
                break;
            case EInteractiveObjectType.UNLOCK_HAT_MAGICIAN:
                eHatType = EHatType.HAT_MAGICIAN;
                break;
            case EInteractiveObjectType.UNLOCK_HAT_ALIEN:
                eHatType = EHatType.HAT_ALIEN;
                break;
        }

        // If the hat is already unlocked, the trigger does nothing and does not count as a pellet.
        // Otherwise it counts as a pellet, pauses play, selects the hat with its pellet count and
        // opens the hat intro popup.
        if (eHatType != EHatType.HAT_NONE && !PlayerProgressManager.IsHatUnlocked(eHatType))
        {
            PelletEaten(nTileId);

            LogicsManager.Instance.GetLogics().pLevelManager.StartGamePause();

            Logics.s_pRoundStaticRMSData.eSelectedHatType = eHatType;
            Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets = GlobalDataManager.hats.GetNbOfPelletsAfterUnlock(eHatType);

            if(Logics.IsTutorialStage())
                Statistics.OnEventTutorial(ETutorialType.SAGA_LEVEL_1_V2_HAT_REACHED, true);

            MenuManager.Instance.Get_HatPopupMenu().SelectHatPopup(eHatType, EHatPopupType.UNLOCKED);
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_HAT_INTRO, true, false);
        }
    }

    public void OnPelletEaten(int nTileId)
    {
        // Every eating callback follows the same shape: PelletEaten for the count and the
        // round-end check, AddScore with that type's score, then a short movement freeze for the
        // player taken from the data manager.
        Logics.gameplayStatsRMSData.m_nEatenPellets++;
        PelletEaten(nTileId);
        AddScore(Logics.GetGameplayDataManager().GetPelletSmallScore());
        LogicsManager.Instance.GetLogics().pPacman.freezeTime = Logics.GetGameplayDataManager().GetPelletSmallMovementFreezeTime();
    }

    public void OnPowerPelletEaten(int nTileId)
    {
        PelletEaten(nTileId);
        // The kill count is reset, so this blue time's ghost scores start from the top of the
        // score list.
        numberOfGhostKilled = 0;
        AddScore(Logics.GetGameplayDataManager().GetPelletPowerScore());
        LogicsManager.Instance.GetLogics().pPacman.freezeTime = Logics.GetGameplayDataManager().GetPelletPowerMovementFreezeTime();
        LogicsManager.Instance.GetLogics().pGhostsManager.ChangeDirectionsToGhosts();
        StartBlueTime();
        Logics.gameplayStatsRMSData.m_nEatenPowerPellets++;

        // In tutorial round 1, while no ghost has been eaten, the power-pellet hint shows on the
        // first power pellet and then every GetNbOfPowerPelletsForHint pellets: with 3, on pellets
        // 1, 4 and 7.
        if (Logics.IsTutorialStage() && Logics.s_pRoundStaticRMSData.nRoundToStart == 1)
        {
            int nEatenGhosts = Logics.gameplayStatsRMSData.m_nEatenBlinkyGhosts + Logics.gameplayStatsRMSData.m_nEatenPinkyGhosts + Logics.gameplayStatsRMSData.m_nEatenInkyGhosts + Logics.gameplayStatsRMSData.m_nEatenClydeGhosts;
            if (nEatenGhosts <= 0)
            {
                if (Logics.gameplayStatsRMSData.m_nEatenPowerPellets == 1 || (Logics.gameplayStatsRMSData.m_nEatenPowerPellets - 1) % Logics.GetGameplayDataManager().GetNbOfPowerPelletsForHint() == 0)
                {
                    PlayerProgressManager.ResetTutorialEntity(ETutorialType.SAGA_LEVEL_1_V2_POWER_PELLET_HINT);
                    TutorialGameplayPopupMenu.Show(ETutorialType.SAGA_LEVEL_1_V2_POWER_PELLET_HINT);
                }
            }
        }
    }

    public void OnBonusFruitPelletEaten(int nTileId)
    {
        PelletEaten(nTileId);

        AddScore(Logics.GetGameplayDataManager().GetPelletBonusFruitScore());
        LogicsManager.Instance.GetLogics().pPacman.freezeTime = Logics.GetGameplayDataManager().GetPelletBonusFruitMovementFreezeTime();

        // A negative tile id skips the drop reward, since there is then no tile centre to place it
        // at.
        if (nTileId >= 0)
        {
            Vector2 worldPos = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[nTileId].tileCenterPosition;
            GetAndProcessDropReward(EInteractiveObjectType.BONUS_FRUIT_PELLET, worldPos);
        }

        Logics.gameplayStatsRMSData.m_nEatenBonusFruits++;
        GenerateGameObjectiveEvent();
    }

    public void OnFatPelletEaten(int nTileId)
    {
        PelletEaten(nTileId);
        AddScore(Logics.GetGameplayDataManager().GetPelletFatScore());
        LogicsManager.Instance.GetLogics().pPacman.freezeTime = Logics.GetGameplayDataManager().GetPelletFatMovementFreezeTime();
    }

    public void OnFastPelletEaten(int nTileId)
    {
        PelletEaten(nTileId);
        AddScore(Logics.GetGameplayDataManager().GetPelletFastScore());
        LogicsManager.Instance.GetLogics().pPacman.freezeTime = Logics.GetGameplayDataManager().GetPelletFastMovementFreezeTime();
    }

    void PelletEaten(int nTileId)
    {
        // Any pellet resets the tutorial eat-all timer. The count is raised before the managers
        // are notified, and reaching the total ends the round right away.
        m_fTutorialEatAllTime = 0f;
        crtNumOfPelletsEaten++;

        LogicsManager.Instance.GetLogics().pInteractiveManager.OnPelletEaten(nTileId);
        LogicsManager.Instance.GetLogics().pGhostsManager.OnPelletEaten();

        SpecificAudioManager.Instance.OnPelletEaten();

        if (crtNumOfPelletsEaten >= totalNumOfPelletsToEat)
        {
            OnRoundEnded();
        }
    }

    public void OnFruitEaten(Fruit pFruit, bool bByPacman, bool bBySpell, bool bByMine)
    {
        // MOVING_FRUIT gives drop rewards only. MOVING_BAD_FRUIT applies its effect when the
        // player eats it, and gives drop rewards when a spell or mine destroys it. Any other fruit
        // scores GetFruitScore, with a floating score when positive, and gives drop rewards.
        int nScore;

        switch (pFruit.type)
        {
            case EInteractiveObjectType.MOVING_FRUIT:
                Vector2 worldPosFruit = pFruit.transform.position;
                GetAndProcessDropReward(pFruit.type, worldPosFruit);
                Logics.gameplayStatsRMSData.m_nEatenMovingFruits++;
                break;
            case EInteractiveObjectType.MOVING_BAD_FRUIT:
                if (bByPacman)
                {
                    LogicsManager.Instance.GetLogics().pPacman.effectFromMovingBadFruitsTime = Logics.GetGameplayDataManager().GetMovingBadFruitsEffectTime();
                }
                else if (bBySpell || bByMine)
                {
                    Vector2 worldPos = pFruit.transform.position;
                    GetAndProcessDropReward(pFruit.type, worldPos);
                }
                break;
            default:
                nScore = Logics.GetGameplayDataManager().GetFruitScore();
                if (nScore > 0)
                {
                    Vector2 worldPos = pFruit.transform.position;
                    AddScore(nScore);
                    InteractiveScore.AddInteractiveScore(EInteractiveObjectType.INTERACTIVE_SCORE_FRUIT, nScore, worldPos);
                }

                Vector2 worldPosBonusFruit = pFruit.transform.position;
                GetAndProcessDropReward(pFruit.type, worldPosBonusFruit);
                Logics.gameplayStatsRMSData.m_nEatenFruits++;
                break;
        }

        // Sound priority: mine first, then spell, then the fruit-type sound.
        if (bByMine)
        {
            SpecificAudioManager.Instance.OnAlienHatMineKillBadFruit();
        }
        else if (bBySpell)
        {
            SpecificAudioManager.Instance.OnMagicianSpellHit();
        }
        else
        {
            SpecificAudioManager.Instance.OnFruitEaten(pFruit.type);
        }
        GenerateGameObjectiveEvent();
    }

    public void OnGhostDied(Ghost ghost, Ghost.EState eGhostOldState, bool bStunEffect = false)
    {
        // Per-ghost stats count only these frightened states; FRIGHTENED_FIRE_KILL and other
        // states are not counted.
        if (eGhostOldState == Ghost.EState.FRIGHTENED_PARROT || eGhostOldState == Ghost.EState.FRIGHTENED_FIRE || eGhostOldState == Ghost.EState.FRIGHTENED_KILLED_BY_SPELL || eGhostOldState == Ghost.EState.FRIGHTENED_KILLED_BY_MINE || eGhostOldState == Ghost.EState.FRIGHTENED)
        {
            switch (ghost.ghostId)
            {
                case EGhostID.BLINKY:   Logics.gameplayStatsRMSData.m_nEatenBlinkyGhosts++; break;
                case EGhostID.PINKY:    Logics.gameplayStatsRMSData.m_nEatenPinkyGhosts++; break;
                case EGhostID.INKY:     Logics.gameplayStatsRMSData.m_nEatenInkyGhosts++; break;
                case EGhostID.CLYDE:    Logics.gameplayStatsRMSData.m_nEatenClydeGhosts++; break;
            }
        }

        // The score depends on the ghost's old state; any state without its own branch, including
        // plain FRIGHTENED, uses the escalating list.
        int nScore = 0;
        if (eGhostOldState == Ghost.EState.FRIGHTENED_PARROT)
        {
            nScore = GlobalDataManager.hats.GetScorePerGhostWithParrotEffect();
        }
        else if (eGhostOldState == Ghost.EState.FRIGHTENED_FIRE)
        {
            nScore = Logics.GetGameplayDataManager().GetGhostBlueFromFireScore();
        }
        else if (eGhostOldState == Ghost.EState.FRIGHTENED_FIRE_KILL)
        {
            nScore = 0;
        }
        else if (eGhostOldState == Ghost.EState.FRIGHTENED_KILLED_BY_SPELL)
        {
            nScore = GlobalDataManager.hats.GetScorePerGhostKilledWithSpell();
        }
        else if (eGhostOldState == Ghost.EState.FRIGHTENED_KILLED_BY_MINE)
        {
            nScore = GlobalDataManager.hats.GetScorePerGhostKilledByMine();
        }
        else
        {
            numberOfGhostKilled++;
            int nIndex = numberOfGhostKilled - 1;
            // The index is clamped to the last entry: with a 4-entry list, the fifth and later
            // kills in one blue time all score the last value.
            if (nIndex >= Logics.GetGameplayDataManager().GetGhostEatenScoreList().Length) nIndex = Logics.GetGameplayDataManager().GetGhostEatenScoreList().Length - 1;
            nScore = Logics.GetGameplayDataManager().GetGhostEatenScoreList()[nIndex];
        }

        if (nScore > 0)
        {
            // The stun bonus is added only when there is a base score, so fire kills, which score
            // 0, get no bonus and no score text.
            if (bStunEffect) nScore += GlobalDataManager.hats.GetScorePerGhostWithStunEffect();

            AddScore(nScore);
            Vector2 worldPos = LogicsManager.Instance.GetLogics().pStageMaze.GetAnyCellCenterPos(ghost.crtCellId, ghost.transform.position);
            InteractiveScore.AddInteractiveScore(EInteractiveObjectType.INTERACTIVE_SCORE_GHOST, nScore, worldPos);
        }

        if (eGhostOldState == Ghost.EState.FRIGHTENED_FIRE_KILL)
        {
            SpecificAudioManager.Instance.OnFireKillsGhost();
        }
        else if (eGhostOldState == Ghost.EState.FRIGHTENED_KILLED_BY_SPELL)
        {
            SpecificAudioManager.Instance.OnMagicianSpellHit();
        }
        else if (eGhostOldState == Ghost.EState.FRIGHTENED_KILLED_BY_MINE)
        {
            SpecificAudioManager.Instance.OnAlienHatMineKillGhost();
        }
        else
        {
            SpecificAudioManager.Instance.OnGhostDied();
        }

        GenerateGameObjectiveEvent();
    }

    void StartBlueTime()
    {
        // The debug path forces 10 s of blue time. Otherwise blue time starts only when the maze
        // defines more than Mathf.Epsilon of it, so with a zero setting the power pellet is still
        // eaten but the ghosts are not frightened.
        if (PacMan.DEBUG_NOT_KILLING)
        {
            blueTimeTimer = 10.0f;
            LogicsManager.Instance.GetLogics().pGhostsManager.MakeGhostsFrightened();
            SpecificAudioManager.Instance.OnBlueTimeStarted();
        }
        else
        {
            if (Logics.GetGameplayDataManager().GetCurrentMaze_BlueTime() > Mathf.Epsilon)
            {
                blueTimeTimer = Logics.GetGameplayDataManager().GetCurrentMaze_BlueTime();
                LogicsManager.Instance.GetLogics().pGhostsManager.MakeGhostsFrightened();
                SpecificAudioManager.Instance.OnBlueTimeStarted();
            }
        }
    }

    void EndBlueTime()
    {
        // Setting -1 rather than 0 keeps blueTimeTimer > 0 false, so both the step loop and
        // IsBlueTimeOn treat blue time as off.
        blueTimeTimer = -1;
        LogicsManager.Instance.GetLogics().pGhostsManager.EndGhostsFrightened();
        SpecificAudioManager.Instance.OnBlueTimeEnded();
    }

    public bool IsBlueTimeOn()
    {
        return blueTimeTimer > 0.0f;
    }

    public void OnPacManDied()
    {
        LogicsManager.Instance.GetLogics().pInteractiveManager.OnPacManDied();
        SpecificAudioManager.Instance.OnPacManDied();
    }

    public int GetCrtLifesNum()
    {
        return Logics.s_pRoundStaticRMSData.nPacmanCrtLifesNum;
    }

    public void AddLifes(int numLifes)
    {
        // Both life changes raise UI_LIVES so that listeners refresh the lives display.
        Logics.s_pRoundStaticRMSData.nPacmanCrtLifesNum += numLifes;

        LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.UI_LIVES));
    }

    public void RemoveLife()
    {
        // In this class it is called only from RestartAfterPacmanDied, which runs only while lives
        // are above zero.
        Logics.s_pRoundStaticRMSData.nPacmanCrtLifesNum--;

        LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.UI_LIVES));
    }

    // Called from the pacman death animation event - Must stay on the funtion call for it to work
    public void OnPacManDeathAnimEnded()
    {
        // Lives count spare attempts: dying with 1 life restarts the round and drops the count to
        // 0, and dying with 0 hides the player and shows Game Over.
        if (GetCrtLifesNum() > 0)
        {
            RestartAfterPacmanDied();
        }
        else
        {
            LogicsManager.Instance.GetLogics().pPacman.SetVisibility(false);

            textGameOver.Show();
        }
    }

    public void AddTimeToTimedLevelTimer(float timeToAdd)
    {
        timedLevelTimer += timeToAdd;
        // The interactive timer display is forced to refresh so the added time shows at once.
        LogicsManager.Instance.GetLogics().pInteractiveManager.ForceUpdateInteractiveTimer();
    }

    public void OnGameOverFinishedTimeToShow()
    {
        // Runs once per game over: the flag blocks repeat calls until OnResumeGame clears it.
        if(m_bGameOverFinishedTimeToShow)
        {
            return;
        }

        // When a continue is offered, its cost is logged (0 when free with a hint) and the
        // continue popup opens, leaving the logic objects in place. Otherwise the loss is recorded
        // and the game is torn down to a results or maze screen.
        ContinueEntity pContinueEntity = Continue.GetContinueInfo();
        if (pContinueEntity != null)
        {
            Statistics.OnEventContinue(Statistics.EEventContinueType.SHOW, Continue.IsFreeWithHint() ? 0 : pContinueEntity.m_nCostItemAmount);
            m_bGameOverFinishedTimeToShow = true;
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_CONTINUE, true, false);
            return;
        }
        else
        {
            GlobalDataManager.classicTiers.OnLose();

            bool bOldObjectiveCompleted = false;
            if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
            {
                SagaMazeRMSData pSagaMazeRMSData = SagaManager.GetSagaMazeRMS(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID);
                bOldObjectiveCompleted = pSagaMazeRMSData.m_arrGameObjectivesCompleted[0] != 0;
            }
            Statistics.OnEventGameEnded(EEndGameType.LOSE, bOldObjectiveCompleted, false);
        }

        // Same teardown order as OnGameWin: capture the type, reset the save, destroy the logic
        // objects, then pick the screen.
        EGameType eGameType = Logics.s_pRoundStaticRMSData.eGameType;

        Logics.ResetGameplaySave(false);

        LogicsManager.Instance.DestroyLogicsObject();


        if (eGameType == EGameType.GAME_TYPE_SAGA)
        {
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_LOSE_RESULTS, false, true);
        }
        else if(Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_CLASSIC)
        {
            // Classic mode keeps the best total score seen.
            PlayerProgressManager.nClassicHighScore = Mathf.Max(Logics.s_pRoundStaticRMSData.nTotalScore, PlayerProgressManager.nClassicHighScore);

            MenuManager.Instance.Get_ClassicResultsMenu().m_eEndGameType = EEndGameType.LOSE;
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_CLASSIC_RESULTS, false, true);
        }
        else if(eGameType == EGameType.GAME_TYPE_MAZES)
        {
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_MAZES, false, true);
        }

        SpecificAudioManager.Instance.OnFromGameplayToMenu();
    }

    void GenerateGameObjectiveEvent()
    {
        // Each Generate method raises its static event only when a handler is attached, since
        // invoking a null event would throw.
        if (OnGameObjectiveAction != null)
        {
            OnGameObjectiveAction();
        }
    }

    void GenerateScoreEvent()
    {
        if (OnScoreAction != null)
        {
            OnScoreAction();
        }
    }

    void GenerateStageEvent()
    {
        if (OnRefreshStage != null)
        {
            OnRefreshStage();
        }
    }

    public void GenerateSwipeAnimationEvent()
    {
        if (OnRefreshSwipeAnimation != null)
        {
            OnRefreshSwipeAnimation();
        }
    }


    public IngameDropRewardChestResult GetIngameDropRewardChestGifts(EInteractiveObjectType eInteractiveObjectType)
    {
        // Never returns null: in classic mode, or with no matching chest, both lists stay null,
        // which GetAndProcessDropReward treats as no reward.
        IngameDropRewardChestResult pRet = new IngameDropRewardChestResult();
        pRet.m_arrChestGiftsList = null;
        pRet.m_arrTotalByTypeGiftsList = null;

        if (Logics.s_pRoundStaticRMSData.eGameType != EGameType.GAME_TYPE_CLASSIC)
        {
            IngameDropRewardChest pIngameDropRewardChest = null;
            // Saga levels can define their own drop rewards per object type; when none matches,
            // the global economy list is searched.
            if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
            {
                int nWorldId = Logics.s_pRoundStaticRMSData.nWorldID;
                int nGameId = Logics.s_pRoundStaticRMSData.nGameID;
                var pIngameDropRewardsList = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldId].m_arrLevels.m_arrSagaMazeEntityList[nGameId].m_arrIngameDropRewards;
                if (pIngameDropRewardsList != null)
                    pIngameDropRewardChest = pIngameDropRewardsList.Find(x => x.m_eInteractiveObjectType == eInteractiveObjectType);
            }

            if (pIngameDropRewardChest == null)
                pIngameDropRewardChest = GlobalDataManager.economyData.m_arrIngameDropRewards.Find(x => x.m_eInteractiveObjectType == eInteractiveObjectType);

            if (pIngameDropRewardChest != null)
            {
                pRet.m_arrChestGiftsList = SlotMachine.Extract(pIngameDropRewardChest.m_pSlotMachineSettings);

                // Only a non-null draw from SlotMachine.Extract is preprocessed; otherwise the
                // per-type list stays null.
                if (pRet.m_arrChestGiftsList != null)
                {
                    pRet.PreprocessTotalByTypeGifts(false);
                }
            }
        }

        return pRet;
    }

    public void GetAndProcessDropReward(EInteractiveObjectType eInteractiveObjectType, Vector2 pPosition)
    {
        IngameDropRewardChestResult pIngameDropRewardChestResult = GetIngameDropRewardChestGifts(eInteractiveObjectType);

        // The rewards are added to the run's drop reward totals. Each per-type entry spawns one
        // drop animation at the given position, and INGAME_LIFE entries with a positive amount add
        // lives at once.
        if (pIngameDropRewardChestResult != null && pIngameDropRewardChestResult.m_arrTotalByTypeGiftsList != null)
        {
            Logics.s_pRoundStaticRMSData.AddToTotalByTypeDropRewardsList(pIngameDropRewardChestResult.m_arrTotalByTypeGiftsList);

            // animations
            {
                for (int i = 0; i < pIngameDropRewardChestResult.m_arrTotalByTypeGiftsList.Count; i++)
                {
                    DropReward.AddInteractiveDropReward(pIngameDropRewardChestResult.m_arrTotalByTypeGiftsList[i].m_eType, pPosition);
                }
            }

            // lifes
            for (int i = 0; i < pIngameDropRewardChestResult.m_arrTotalByTypeGiftsList.Count; i++)
            {
                if (pIngameDropRewardChestResult.m_arrTotalByTypeGiftsList[i].m_eType == EEntityInventory.INGAME_LIFE && pIngameDropRewardChestResult.m_arrTotalByTypeGiftsList[i].m_nAmount > 0)
                {
                    AddLifes(pIngameDropRewardChestResult.m_arrTotalByTypeGiftsList[i].m_nAmount);
                }
            }
        }
    }
}
