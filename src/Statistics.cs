/*
 * Turns gameplay, economy and attribution moments into named analytics events, each sent through
 * AnalyticsManager.Instance.LogEvent as a list of strings. NewAnalyticsEventDeclaration fixes the
 * parameter names for each EventOpType, and every OnEvent method passes its values in the same
 * order as the names that follow TIME_STAMP. Round context (mode, game id, stages, last level) is
 * written once per round by SetStartStageInfos into the persisted record behind
 * pStatisticsUtilsRMSData, and most later events read it from there. Transaction and inventory
 * events also read a product type and price held in static fields, which callers set before the
 * currency change and reset afterwards.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class Statistics
{
    /// <summary>
    /// Product context attached to every transaction and inventory event until it is reset. It is
    /// shared by all callers, so a product set for one purchase labels every later transaction
    /// until ResetProductType or OnEventInventoryAll clears it.
    /// </summary>
    public static Statistics.EProductType m_eProductType = Statistics.EProductType.UNDEFINED;
    /// <summary>
    /// Price logged with each transaction event. SetProductType and ResetProductType both put it
    /// back to 0, so a non-zero price must be set after the product type.
    /// </summary>
    public static int m_nTransactionPrice = 0;

    /// <summary>
    /// Picks which of the two continue events OnEventContinue sends: SHOW gives continue_show, and
    /// any other value gives continue_not_enough_currency.
    /// </summary>
    public enum EEventContinueType
    {
        SHOW = 0,

        NOT_ENOUGH_CURRENCY
    };

    /// <summary>
    /// Each value's name is the event identifier used for declarations and LogEvent calls. Values
    /// with no case in NewAnalyticsEventDeclaration get the default declaration, which has only a
    /// timestamp.
    /// </summary>
    public enum EventOpType
    {
        adjust_campaign = 0,

        first_launch_rewards,

        saga_home_button,

        hat_paid,

        score_chest_collected,

        transaction,

        inventory,

        classic_intro_next_chest_tap,

        classic_results_retry_tap,

        classic_results_home_button,

        display_hint,

        dismiss_hint,

        variation_display_hint,

        variation_dismiss_hint,

        gate_locked_popup,

        gate_unlocked_animation,

        hat_unlocked,

        continue_show,

        continue_not_enough_currency,

        splash_tap_to_play_tap,

        classic_open,

        saga_open,

        tournaments_open,

        saga_results_chest_open,

        saga_result_next_tap,

        saga_results_retry_tap,

        saga_level_play_tap,

        saga_level_unlock_anim,

        game_started,
        game_completed1,
        game_failed1,
        game_abandoned1,
        game_completed2,
        game_failed2,
        game_abandoned2,

        all
    };

    /// <summary>
    /// Recorded as the product field of transaction and inventory events through m_eProductType.
    /// UNDEFINED is the value after a reset.
    /// </summary>
    public enum EProductType
    {
        UNDEFINED = 0,

        FREE_CHEST_COLLECTED,

        EPIC_CHEST,

        CLASSIC_TIER_CHEST_COLLECTED,

        SCORE_CHEST_COLLECTED,

        INGAME_REWARDS_COLLECTED,

        HAT_PAID,

        CONTINUE_PAID,

        SAGA_STAMINA_PAID,

        TOURNAMENT_STAMINA_PAID,

        LEVEL_START,

        LEVEL_END,

        QUARTERS_PAID,

        AUTO_RECHARGE_ON_TIME,

        INITIAL_WALLET,

        HAT_UNLOCK_FREE_CHARGES,

        FROM_SURVEY
    };

    /// <summary>
    /// Builds the declaration for one event: the event type, AnalyticsEvent.UseAll, and an ordered
    /// list of parameter names that always starts with TIME_STAMP. The order is what matters. For
    /// example, hat_paid declares game_id, hat_id, price, chapter_id, and OnEventHatPaid passes
    /// level id, hat, price and chapter in that same order. Adding or reordering a name here means
    /// changing the matching LogEvent call too.
    /// </summary>
    public static AnalyticsEventDeclaration NewAnalyticsEventDeclaration(EventOpType eventOpType)
    {
        // Every path through the switch, including default, assigns this, so the method never
        // returns null.
        AnalyticsEventDeclaration analyticsEventDeclaration = null;

        switch(eventOpType)
        {
            // This case passes eventOpType rather than the literal enum member. The result is the
            // same, because only adjust_campaign reaches it.
            case EventOpType.adjust_campaign:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType,
                    AnalyticsEvent.UseAll,
                    new string[]{ParamName.TIME_STAMP, ParamName.tracker_token, ParamName.tracker_name, ParamName.adjust_network, ParamName.adjust_campaign, ParamName.ad_group, ParamName.creative, ParamName.click_label, ParamName.adid});
            }
            break;
            case EventOpType.first_launch_rewards:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    EventOpType.first_launch_rewards,
                    AnalyticsEvent.UseAll,
                    new string[]{ParamName.TIME_STAMP, ParamName.diamonds, ParamName.quarters, ParamName.stamina_saga, ParamName.stamina_tournament});
            }
            break;
            case EventOpType.saga_home_button:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    EventOpType.saga_home_button,
                    AnalyticsEvent.UseAll,
                    new string[]{ParamName.TIME_STAMP, ParamName.last_level_id});
            }
            break;
            case EventOpType.hat_paid:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    EventOpType.hat_paid, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.game_id, ParamName.hat_id, ParamName.price, ParamName.chapter_id});
            }
            break;
            case EventOpType.score_chest_collected:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    EventOpType.score_chest_collected, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.game_id, ParamName.chest_type, ParamName.score, ParamName.chapter_id});
            }
            break;
            case EventOpType.classic_intro_next_chest_tap:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    EventOpType.classic_intro_next_chest_tap, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.checkpoint});
            }
            break;
            // The two classic results events share one layout, stage_id then result, and
            // OnEventClassicResultsHomeButtonTap and OnEventClassicResultsRetryTap both fill it.
            case EventOpType.classic_results_retry_tap:
            case EventOpType.classic_results_home_button:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.stage_id, ParamName.result});
            }
            break;

            case EventOpType.display_hint:
            case EventOpType.dismiss_hint:
            case EventOpType.variation_display_hint:
            case EventOpType.variation_dismiss_hint:
            {
                // Plain hints use hint_id in the second slot and variation hints use variation_id.
                // The position stays the same, so OnEventTutorial sends the same argument list for
                // all four events.
                string idParamName = (eventOpType == EventOpType.display_hint || eventOpType == EventOpType.dismiss_hint) ? ParamName.hint_id : ParamName.variation_id;
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.game_id, idParamName, ParamName.last_level_id, ParamName.game_mode, ParamName.stage_id});
            }
            break;

            case EventOpType.gate_locked_popup:
            case EventOpType.gate_unlocked_animation:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.level_id_last_unlocked, ParamName.chapter_id, ParamName.crowns_needed, ParamName.crowns_owned});
            }
            break;

            case EventOpType.hat_unlocked:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.game_id, ParamName.hat_id, ParamName.game_mode, ParamName.stage_id});
            }
            break;

            // Both continue events share one seven-value layout. OnEventContinue picks the event
            // type but always sends the same fields.
            case EventOpType.continue_show:
            case EventOpType.continue_not_enough_currency:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.game_id, ParamName.price, ParamName.game_mode, ParamName.stage_id, ParamName.chapter_id, ParamName.hat_id});
            }
            break;

            case EventOpType.saga_open:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.level_id_last_unlocked});
            }
            break;

            case EventOpType.saga_results_chest_open:
            case EventOpType.saga_level_unlock_anim:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.level_id});
            }
            break;

            case EventOpType.saga_result_next_tap:
            case EventOpType.saga_results_retry_tap:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.level_id, ParamName.hat_id, ParamName.result});
            }
            break;

            case EventOpType.saga_level_play_tap:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.level_id, ParamName.hat_id});
            }
            break;

            case EventOpType.game_started:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    EventOpType.game_started, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.game_id, ParamName.secondary_completed, ParamName.hat_id, ParamName.game_mode, ParamName.chapter_id, ParamName.start_stage_id, ParamName.start_stage_id_played});
            }
            break;
            // The three "1" end events share the detailed layout with continues, score, fruit and
            // ghosts. The "2" events below use a stage-progress layout. OnEventGameEnded sends one
            // of each for every ended game.
            case EventOpType.game_completed1:
            case EventOpType.game_failed1:
            case EventOpType.game_abandoned1:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.game_id, ParamName.secondary_completed, ParamName.hat_id, ParamName.continues_number, ParamName.score, ParamName.fruit, ParamName.ghosts, ParamName.game_mode, ParamName.chapter_id});
            }
            break;
            case EventOpType.game_completed2:
            case EventOpType.game_failed2:
            case EventOpType.game_abandoned2:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.game_id, ParamName.chapter_id, ParamName.start_stage_id, ParamName.start_stage_id_played, ParamName.end_stage_id, ParamName.level_secondary, ParamName.status});
            }
            break;

            case EventOpType.transaction:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    EventOpType.transaction, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.item_name, ParamName.item_amount, ParamName.item_price, ParamName.tranzaction, ParamName.product, ParamName.level_id_last_unlocked, ParamName.game_mode, ParamName.game_id, ParamName.stage_id});
            }
            break;
            case EventOpType.inventory:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    EventOpType.inventory, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP, ParamName.item_type, ParamName.item_name, ParamName.item_amount, ParamName.product, ParamName.level_id_last_unlocked, ParamName.last_level_id, ParamName.game_mode, ParamName.game_id, ParamName.stage_id});
            }
            break;

            // Events with no extra data, such as splash_tap_to_play_tap, classic_open and
            // tournaments_open, land here with only a timestamp. Their OnEvent methods pass no
            // values.
            default:
            {
                analyticsEventDeclaration = new AnalyticsEventDeclaration(
                    eventOpType, 
                    AnalyticsEvent.UseAll, 
                    new string[]{ParamName.TIME_STAMP});
            }
            break;
        }

        return analyticsEventDeclaration;
    }

    /// <summary>
    /// Forwards to the record held by PlayerProgressManager. Every read and write of round
    /// statistics in this class goes through that one shared object, so values set by
    /// SetStartStageInfos are what later events see.
    /// </summary>
    public static StatisticsUtilsRMSData pStatisticsUtilsRMSData
    {
        get
        {
            return PlayerProgressManager.pStatisticsUtilsRMSData;
        }

        set
        {
            PlayerProgressManager.pStatisticsUtilsRMSData = value;
        }
    }

    /// <summary>
    /// Must run when a round starts, before any event that reads game_mode, game_id, stage_id or
    /// start_stage_id. Until then, those events report the previous round's values.
    /// </summary>
    static public void SetStartStageInfos()
    {
        pStatisticsUtilsRMSData.game_mode = Logics.s_pRoundStaticRMSData.eGameType;
        // Derives game_id from the mode. Classic is 0, tournament is 10000, and saga uses the
        // level id from world and game indices, so a saga id stays distinct from the two fixed
        // values. Any other mode gives -1.
        switch (pStatisticsUtilsRMSData.game_mode)
        {
        case EGameType.GAME_TYPE_CLASSIC:
            pStatisticsUtilsRMSData.game_id = 0;
            break;
        case EGameType.GAME_TYPE_TOURNAMENT:
            pStatisticsUtilsRMSData.game_id = 10000;
            break;
        case EGameType.GAME_TYPE_SAGA:
            pStatisticsUtilsRMSData.game_id = SagaManager.Instance.GetLevelId(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID); ;
                // last_level_id is refreshed only for saga rounds. After a classic or tournament
                // round it still holds the last saga level, which OnEventSagaHomeButton and the
                // tutorial and inventory events report.
                pStatisticsUtilsRMSData.last_level_id = pStatisticsUtilsRMSData.game_id;
            break;
        case EGameType.GAME_TYPE_NONE:
        default:
            pStatisticsUtilsRMSData.game_id = -1;
            break;
        }
        // Round indices are 0-based and the stored stage ids are 1-based. For example, nFirstRound
        // 0 and nRoundToStart 2 give start_stage_id 1 and stage_id 3.
        pStatisticsUtilsRMSData.start_stage_id = Logics.s_pRoundStaticRMSData.nFirstRound + 1;
        pStatisticsUtilsRMSData.stage_id = Logics.s_pRoundStaticRMSData.nRoundToStart + 1;

        // game_started fires only for a fresh start at the round's first stage while not already
        // in gameplay. Resuming at a later round, such as stage 3 of a run that began at 1, logs
        // nothing and does not raise the play count.
        if ((!Logics.IsInGameplay())
            && (pStatisticsUtilsRMSData.start_stage_id == pStatisticsUtilsRMSData.stage_id))
        {
            // Fetching the entry first creates it if needed. OnEventGameStarted then looks it up
            // again by the same key and gets this same entry.
            StatisticsPlayedNo pPlayedNo = GetStatisticsPlayedNo();

            // The event is sent before the increment, so the start_stage_id_played value it logs
            // is the count of earlier starts with this mode, game id and start stage.
            OnEventGameStarted();

            pPlayedNo.played_no++;
        }
    }
    /// <summary>
    /// Finds the play counter for the current (game_mode, game_id, start_stage_id) triple in the
    /// persisted list by linear search, stopping at the first match. If there is none, it appends a
    /// new initialised entry. Repeated calls with unchanged round data therefore return the same
    /// object and add no duplicates.
    /// </summary>
    static private StatisticsPlayedNo GetStatisticsPlayedNo()
    {
        StatisticsPlayedNo pFoundPlayedNo = null;
        for (int i = 0; i < pStatisticsUtilsRMSData.arrStatisticsPlayedNo.Count; i++)
        {
            if (pStatisticsUtilsRMSData.game_mode == pStatisticsUtilsRMSData.arrStatisticsPlayedNo[i].game_mode
                && pStatisticsUtilsRMSData.game_id == pStatisticsUtilsRMSData.arrStatisticsPlayedNo[i].game_id
                && pStatisticsUtilsRMSData.start_stage_id == pStatisticsUtilsRMSData.arrStatisticsPlayedNo[i].start_stage_id)
            {
                pFoundPlayedNo = pStatisticsUtilsRMSData.arrStatisticsPlayedNo[i];
                break;
            }
        }

        if (pFoundPlayedNo == null)
        {
            pFoundPlayedNo = new StatisticsPlayedNo();
            pFoundPlayedNo.Init();
            pFoundPlayedNo.game_mode = pStatisticsUtilsRMSData.game_mode;
            pFoundPlayedNo.game_id = pStatisticsUtilsRMSData.game_id;
            pFoundPlayedNo.start_stage_id = pStatisticsUtilsRMSData.start_stage_id;
            pStatisticsUtilsRMSData.arrStatisticsPlayedNo.Add(pFoundPlayedNo);
        }

        return pFoundPlayedNo;
    }

    //first_launch_rewards
    static public void OnEventInitialWalletAdded(int nDiamonds, int nSagaStamina, int nTournamentStamina, int nQuarters)
    {
        string strDiamonds = nDiamonds.ToString();
        string strQuarters = nQuarters.ToString();
        string strStaminaSaga = nSagaStamina.ToString();
        string strStaminaTournament = nTournamentStamina.ToString();
        AnalyticsManager.Instance.LogEvent(EventOpType.first_launch_rewards, strDiamonds, strQuarters, strStaminaSaga, strStaminaTournament);
    }

    //hat_paid
    static public void OnEventHatPaid(EHatType eHatType, int nPrice)
    {
        // The level id is computed from the saga world and game indices whatever the current mode,
        // unlike events that read the stored game_id.
        string strLevelId = SagaManager.Instance.GetLevelId(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID).ToString();
        string strHateType = eHatType.ToString();
        string strNPrice = nPrice.ToString();
        // Chapters are reported 1-based, so world index 0 is logged as chapter "1".
        string strChapterId = (Logics.s_pRoundStaticRMSData.nWorldID + 1).ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.hat_paid, strLevelId, strHateType, strNPrice, strChapterId);
    }

    //score_chest_collected
    static public void OnEventScoreChestCollected(ScoreChestResult pScoreChestResult)
    {
        string strGameId = SagaManager.Instance.GetLevelId(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID).ToString();
        // Index 0 or less is "small", 1 is "medium" and anything higher is "large". For example,
        // index 3 gives "large".
        string strChestType = pScoreChestResult.m_nChestIndex <= 0 ? "small" : (pScoreChestResult.m_nChestIndex == 1 ? "medium" : "large");
        string strScore = Logics.s_pRoundStaticRMSData.nTotalScore.ToString();
        string strChapterId = (Logics.s_pRoundStaticRMSData.nWorldID + 1).ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.score_chest_collected, strGameId, strChestType, strScore, strChapterId);
    }

    static public void OnEventHatUnlocked(EHatType eHatType)
    {
        string strGameId = pStatisticsUtilsRMSData.game_id.ToString();
        string strHatId = eHatType.ToString();
        string strGameMode = pStatisticsUtilsRMSData.game_mode.ToString();
        string strStageId = pStatisticsUtilsRMSData.stage_id.ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.hat_unlocked, strGameId, strHatId, strGameMode, strStageId);
    }

    static public void OnEventTutorial(ETutorialType eTutorialType, bool bDisplay = false)
    {
        EventOpType eventOpType = bDisplay ? EventOpType.display_hint : EventOpType.dismiss_hint;
        // Tutorial values strictly between 100 and 199, that is 101 to 198, are reported as
        // variation hints. 100 and 199 stay ordinary hints. The enum name is sent as the id in
        // both cases.
        if ((int)eTutorialType > 100 && (int)eTutorialType < 199)
        {
            eventOpType = bDisplay ? EventOpType.variation_display_hint : EventOpType.variation_dismiss_hint;
        }
        string strGameId = pStatisticsUtilsRMSData.game_id.ToString();
        string strId = eTutorialType.ToString();
        string strLastLevelId = pStatisticsUtilsRMSData.last_level_id.ToString();
        string strGameMode = pStatisticsUtilsRMSData.game_mode.ToString();
        string strStageId = pStatisticsUtilsRMSData.stage_id.ToString();

        AnalyticsManager.Instance.LogEvent(eventOpType, strGameId, strId, strLastLevelId, strGameMode, strStageId);
    }

    static public void OnEventGateStatus(int nWorldIndex)
    {
        // The same call logs the unlock animation for an unlocked world and the locked popup
        // otherwise. The unlock state is read from SagaManager at call time.
        EventOpType eventOpType = SagaManager.Instance.IsWorldUnlocked(nWorldIndex) ?EventOpType.gate_unlocked_animation : EventOpType.gate_locked_popup;
        string strLastLevelUnlocked = SagaManager.Instance.GetLastUnlockedLevelId().ToString();
        string strChapterId = (nWorldIndex + 1).ToString();
        // nWorldIndex indexes the world list directly, so it must be a valid index into
        // m_arrWorldEntityList.
        string strCrownsNeeded = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldIndex].m_nNoPrevWorldItemsNeededToUnlock.ToString();
        string strCrownsOwned = SagaManager.Instance.GetPrevWorldItemsCollected(nWorldIndex).ToString();
        
        AnalyticsManager.Instance.LogEvent(eventOpType, strLastLevelUnlocked, strChapterId, strCrownsNeeded, strCrownsOwned);
    }

    static public void OnEventContinue(EEventContinueType eEventContinueType, int nPrice)
    {
        EventOpType eventOpType = eEventContinueType == EEventContinueType.SHOW ? EventOpType.continue_show : EventOpType.continue_not_enough_currency;

        string strGameId = pStatisticsUtilsRMSData.game_id.ToString();
        string strPrice = nPrice.ToString();
        string strGameMode = pStatisticsUtilsRMSData.game_mode.ToString();
        // Stage id is computed again from the live round data rather than read from the stored
        // stage_id, so it reflects the round being continued.
        string strStageId = (Logics.s_pRoundStaticRMSData.nRoundToStart + 1).ToString();
        // Chapter is only meaningful in saga mode. Other modes send "0", as game_started and the
        // end events also do.
        string strChapterId = (pStatisticsUtilsRMSData.game_mode == EGameType.GAME_TYPE_SAGA) ? (Logics.s_pRoundStaticRMSData.nWorldID + 1).ToString() : "0";
        string strHatId = Logics.s_pRoundStaticRMSData.eSelectedHatType.ToString();

        AnalyticsManager.Instance.LogEvent(eventOpType, strGameId, strPrice, strGameMode, strStageId, strChapterId, strHatId);
    }

    static public void OnEventSplashTapToPlay()
    {
        AnalyticsManager.Instance.LogEvent(EventOpType.splash_tap_to_play_tap);
    }

    static public void OnEventClassicOpen()
    {
        AnalyticsManager.Instance.LogEvent(EventOpType.classic_open);
    }

    static public void OnEventSagaOpen()
    {
        string strLevelIdLastUnlocked = SagaManager.Instance.GetLastUnlockedLevelId().ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.saga_open, strLevelIdLastUnlocked);
    }

    static public void OnEventTournamentsOpen()
    {
        AnalyticsManager.Instance.LogEvent(EventOpType.tournaments_open);
    }

    static public void OnEventSagaHomeButton()
    {
        // Uses the stored last_level_id, which only a saga round start updates.
        string strLevelLastUnlocked = pStatisticsUtilsRMSData.last_level_id.ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.saga_home_button, strLevelLastUnlocked);
    }

    static public void OnEventSagaResultsChestOpen()
    {
        // Saga result and play events all derive the level id freshly from the current world and
        // game indices instead of the stored game_id.
        string strLevelId = SagaManager.Instance.GetLevelId(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID).ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.saga_results_chest_open, strLevelId);
    }

    static public void OnEventSagaResultsNextTap(bool bWin)
    {
        string strLevelId = SagaManager.Instance.GetLevelId(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID).ToString();
        string strHatId = Logics.s_pRoundStaticRMSData.eSelectedHatType.ToString();
        // The result is reduced to the two strings "win" and "lose". The retry and classic result
        // events below use the same mapping.
        string strResult = bWin ? "win" : "lose";

        AnalyticsManager.Instance.LogEvent(EventOpType.saga_result_next_tap, strLevelId, strHatId, strResult);
    }

    static public void OnEventSagaResultsRetryTap(bool bWin)
    {
        string strLevelId = SagaManager.Instance.GetLevelId(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID).ToString();
        string strHatId = Logics.s_pRoundStaticRMSData.eSelectedHatType.ToString();
        string strResult = bWin ? "win" : "lose";

        AnalyticsManager.Instance.LogEvent(EventOpType.saga_results_retry_tap, strLevelId, strHatId, strResult);
    }

    static public void OnEventSagaLevelPlayTap()
    {
        string strLevelId = SagaManager.Instance.GetLevelId(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID).ToString();
        string strHatId = Logics.s_pRoundStaticRMSData.eSelectedHatType.ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.saga_level_play_tap, strLevelId, strHatId);
    }

    static public void OnEventClassicIntroNextChestTapTap(int nLastCheckpoint)
    {
        string strCheckpoint = nLastCheckpoint.ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.classic_intro_next_chest_tap, strCheckpoint);
    }

    static public void OnEventClassicResultsHomeButtonTap(bool bWin)
    {
        string strStageId = pStatisticsUtilsRMSData.stage_id.ToString();
        string strResult = bWin ? "win" : "lose";

        AnalyticsManager.Instance.LogEvent(EventOpType.classic_results_home_button, strStageId, strResult);
    }

    static public void OnEventClassicResultsRetryTap(bool bWin)
    {
        string strStageId = pStatisticsUtilsRMSData.stage_id.ToString();
        string strResult = bWin ? "win" : "lose";

        AnalyticsManager.Instance.LogEvent(EventOpType.classic_results_retry_tap, strStageId, strResult);
    }

    //game_started
    static public void OnEventGameStarted()
    {
        string strGameId = pStatisticsUtilsRMSData.game_id.ToString();
        // "before" is sent only in saga mode when the maze record exists and its first objective
        // counter is above zero. Every other case, including a missing record, sends "no".
        string strSecondaryCompleted = "no";
        if (pStatisticsUtilsRMSData.game_mode == EGameType.GAME_TYPE_SAGA)
        {
            SagaMazeRMSData pSagaMazeRMSData = SagaManager.GetSagaMazeRMS(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID);
            if (pSagaMazeRMSData != null && pSagaMazeRMSData.m_arrGameObjectivesCompleted[0] > 0)
                strSecondaryCompleted = "before";
        }
        string strHatId = Logics.s_pRoundStaticRMSData.eSelectedHatType.ToString();
        string strGameMode = pStatisticsUtilsRMSData.game_mode.ToString();
        string strChapterId = pStatisticsUtilsRMSData.game_mode == EGameType.GAME_TYPE_SAGA ? (Logics.s_pRoundStaticRMSData.nWorldID + 1).ToString() : "0";
        string strStartStageId = pStatisticsUtilsRMSData.start_stage_id.ToString();
        // Looks up the same counter that SetStartStageInfos increments after this call, so this
        // logs the count before the current start.
        string strStartStageIdPlayed = GetStatisticsPlayedNo().played_no.ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.game_started, strGameId, strSecondaryCompleted, strHatId, strGameMode, strChapterId, strStartStageId, strStartStageIdPlayed);
    }

    //game_completed
    static public void OnEventGameEnded(EEndGameType eEndGameType, bool bOldSecondaryCompleted = false, bool bSecondaryCompleted = false)
    {
        // True only when the secondary objective was not done before this game but is done now.
        // That newly completed case is what the second event flags.
        bool bFlipped = !bOldSecondaryCompleted && bSecondaryCompleted;
        // Abandoned is the fallback. ABANDON and any end type not matched below keep these two
        // events.
        EventOpType eventOpType1 = EventOpType.game_abandoned1;
        EventOpType eventOpType2 = EventOpType.game_abandoned2;
        switch (eEndGameType)
        {
            case EEndGameType.ABANDON:
                break;
            case EEndGameType.WIN:
                eventOpType1 = EventOpType.game_completed1;
                eventOpType2 = EventOpType.game_completed2;
                break;
            case EEndGameType.LOSE:
                eventOpType1 = EventOpType.game_failed1;
                eventOpType2 = EventOpType.game_failed2;
                break;
        }
        string strGameId = pStatisticsUtilsRMSData.game_id.ToString();
        // Prior completion wins over the current result. Old true gives "before" even if new is
        // false, old false with new true gives "yes", and both false gives "no".
        string strSecondaryCompleted = bOldSecondaryCompleted ? "before" : bSecondaryCompleted ? "yes" : "no";
        string strHatId = Logics.s_pRoundStaticRMSData.eSelectedHatType.ToString();
        // Paid and free continues are added into one count. For example, 2 paid and 1 free are
        // logged as "3".
        string strContinuesNumber = (Logics.s_pRoundStaticRMSData.nNumberOfContinues + Logics.s_pRoundStaticRMSData.nNumberOfFreeContinues).ToString();
        string strScore = Logics.s_pRoundStaticRMSData.nTotalScore.ToString();
        string strFruitNo = (Logics.s_pRoundStaticRMSData.pGameplayStatsRMSData.m_nEatenFruits + Logics.s_pRoundStaticRMSData.pGameplayStatsRMSData.m_nEatenBonusFruits).ToString();
        // The ghost count is the total eaten across the four ghost counters, not a per-ghost
        // breakdown.
        string strGhostNo = (Logics.s_pRoundStaticRMSData.pGameplayStatsRMSData.m_nEatenBlinkyGhosts + Logics.s_pRoundStaticRMSData.pGameplayStatsRMSData.m_nEatenPinkyGhosts + Logics.s_pRoundStaticRMSData.pGameplayStatsRMSData.m_nEatenInkyGhosts + Logics.s_pRoundStaticRMSData.pGameplayStatsRMSData.m_nEatenClydeGhosts).ToString();
        string strGameMode = pStatisticsUtilsRMSData.game_mode.ToString();
        string strChapterId = pStatisticsUtilsRMSData.game_mode == EGameType.GAME_TYPE_SAGA ? (Logics.s_pRoundStaticRMSData.nWorldID + 1).ToString() : "0";

        // The first of two events for the same ended game. The second, below, carries stage
        // progress. Both reuse strGameId and strChapterId.
        AnalyticsManager.Instance.LogEvent(eventOpType1, strGameId, strSecondaryCompleted, strHatId, strContinuesNumber, strScore, strFruitNo, strGhostNo, strGameMode, strChapterId);

        string strStartStageId = pStatisticsUtilsRMSData.start_stage_id.ToString();
        string strStartStageIdPlayed = GetStatisticsPlayedNo().played_no.ToString();
        string strEndStageId = pStatisticsUtilsRMSData.stage_id.ToString();
        // Gives "C" plus the chapter when the secondary was newly completed, else "C0". For
        // example, a newly completed secondary in world index 2 gives "C3". Outside saga the
        // chapter is "0", so the result is always "C0".
        string strIsLevelSecondary = "C" + (bFlipped ? strChapterId : "0");
        // The end type's enum name is the status value, so ABANDON, WIN and LOSE are logged
        // literally.
        string strStatus = eEndGameType.ToString();

        AnalyticsManager.Instance.LogEvent(eventOpType2, strGameId, strChapterId, strStartStageId, strStartStageIdPlayed, strEndStageId, strIsLevelSecondary, strStatus);
    }
    
    /// <summary>
    /// Setting a product always clears the price. The intended order is SetProductType, then
    /// SetProductPrice, then the currency changes that log transactions.
    /// </summary>
    static public void SetProductType(EProductType eProductType)
    {
        m_eProductType = eProductType;

        SetProductPrice(0);
    }
    static public void SetProductPrice(int nTransactionPrice)
    {
        m_nTransactionPrice = nTransactionPrice;
    }
    /// <summary>
    /// Clears the product context so later transactions are not labelled with a finished purchase.
    /// </summary>
    static public void ResetProductType()
    {
        m_eProductType = EProductType.UNDEFINED;

        SetProductPrice(0);
    }

    //transaction, inventory
    static public string GetItemType(bool bIsLevelSecondary, int nIdForName)
    {
        string itemType = "UNDEFINED";

        if (bIsLevelSecondary)
        {
            itemType = "Level_secondary";
        }
        else
        {
            // The int is cast straight to the inventory enum, so for a non-secondary item
            // nIdForName must be an EEntityInventory value.
            EEntityInventory eType = (EEntityInventory)nIdForName;
            switch (eType)
            {
                case EEntityInventory.DIAMONDS:
                case EEntityInventory.QUARTERS:
                    itemType = "Coins";
                    break;
                case EEntityInventory.STAMINA_SAGA:
                case EEntityInventory.STAMINA_TOURNAMENT:
                    itemType = "Stamina";
                    break;
                case EEntityInventory.MAGIC_DUST_PIRATE:
                case EEntityInventory.MAGIC_DUST_ZEUS:
                case EEntityInventory.MAGIC_DUST_MAGICIAN:
                case EEntityInventory.MAGIC_DUST_ALIEN:
                    itemType = "Hat_Dust";
                    break;
                default:
                    itemType = "UNDEFINED_" + eType.ToString();
                    break;
            }
        }

        return itemType;
    }
    /// <summary>
    /// Level secondary items are named "C" plus the 1-based world index, so world index 0 gives
    /// "C1". Inventory items use their enum name.
    /// </summary>
    static public string GetItemName(bool bIsLevelSecondary, int nIdForName)
    {
        string itemName = "UNDEFINED";

        if (bIsLevelSecondary)
        {
            itemName = "C" + (nIdForName + 1).ToString();
        }
        else
        {
            EEntityInventory eType = (EEntityInventory)nIdForName;
            itemName = eType.ToString();
        }

        return itemName;
    }
    /// <summary>
    /// For a level secondary item, the amount is read for world index nIdForName + 1, the world
    /// after the one being named. For world index 0, named "C1", this reads the count SagaManager
    /// reports for index 1.
    /// </summary>
    static public string GetItemAmount(bool bIsLevelSecondary, int nIdForName)
    {
        string itemAmount = "0";
        
        if (bIsLevelSecondary)
        {
            itemAmount = SagaManager.Instance.GetPrevWorldItemsCollected(nIdForName + 1).ToString();
        }
        else
        {
            EEntityInventory eType = (EEntityInventory)nIdForName;
            itemAmount = PlayerProgressManager.GetEntityInventoryAmount(eType).ToString();
        }
 
        return itemAmount;
    }

    //transaction
    static public void OnEventTransaction(bool bIsLevelSecondary, int nIdForName, int nDeltaAmount)
    {
        if (nDeltaAmount != 0)
        {
            string strItemName = GetItemName(bIsLevelSecondary, nIdForName);
            string strItemAmount = (nDeltaAmount>0?nDeltaAmount:-nDeltaAmount).ToString();
            string strItemPrice = m_nTransactionPrice.ToString();
            string strItemRewardWindow = (nDeltaAmount > 0) ? "reward" : "paid";
            string strItemProduct = m_eProductType.ToString();
            string strLevelIdLastUnlocked = SagaManager.Instance.GetLastUnlockedLevelId().ToString();
            string strGameMode = pStatisticsUtilsRMSData.game_mode.ToString();
            string strGameId = pStatisticsUtilsRMSData.game_id.ToString();
            string strStageId = pStatisticsUtilsRMSData.stage_id.ToString();

            AnalyticsManager.Instance.LogEvent(EventOpType.transaction, strItemName, strItemAmount, strItemPrice, strItemRewardWindow, strItemProduct, strLevelIdLastUnlocked, strGameMode, strGameId, strStageId);
        }
    }

    //inventory
    static private void OnEventInventory(bool bIsLevelSecondary, int nIdForName)
    {
        string strItemType = GetItemType(bIsLevelSecondary, nIdForName);
        string strItemName = GetItemName(bIsLevelSecondary, nIdForName);
        string strItemAmount = GetItemAmount(bIsLevelSecondary, nIdForName);
        string strItemProduct = m_eProductType.ToString();
        string strLevelIdLastUnlocked = SagaManager.Instance.GetLastUnlockedLevelId().ToString();
        string strLastLevelId = pStatisticsUtilsRMSData.last_level_id.ToString();
        string strGameMode = pStatisticsUtilsRMSData.game_mode.ToString();
        string strGameId = pStatisticsUtilsRMSData.game_id.ToString();
        string strStageId = pStatisticsUtilsRMSData.stage_id.ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.inventory, strItemType, strItemName, strItemAmount, strItemProduct, strLevelIdLastUnlocked, strLastLevelId, strGameMode, strGameId, strStageId);
    }

    //inventory
    static public void OnEventInventoryAll(bool bResetProductType = true)
    {
        // Walks the integer values from 0 up to, but not including, EEntityInventory.UNKNOWN. This
        // assumes the inventory values before UNKNOWN run from 0 without gaps.
        for (int i = 0; i < (int)EEntityInventory.UNKNOWN; i++)
        {
            OnEventInventory(false, i);
        }

        // Then one level secondary entry per world in the world list, named C1, C2 and so on
        // through GetItemName.
        for (int i = 0; i < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList.Length; i++)
        {
            OnEventInventory(true, i);
        }

        // Resets the product by default, so a purchase followed by an inventory snapshot leaves no
        // product context behind. Pass false to keep it for later transactions.
        if (bResetProductType)
            ResetProductType();
    }

    /// <summary>
    /// Takes explicit world and maze indices rather than the current round's, so it can report
    /// unlocks of levels other than the one being played.
    /// </summary>
    static public void OnEventUnlockAnim(int worldIndex, int sagaMazeIndex)
    {
        string strLevelId = SagaManager.Instance.GetLevelId(worldIndex, sagaMazeIndex).ToString();

        AnalyticsManager.Instance.LogEvent(EventOpType.saga_level_unlock_anim, strLevelId);
    }

    /// <summary>
    /// Sends the Adjust attribution fields in declaration order. Each null field becomes an empty
    /// string, so the event always carries all eight values.
    /// </summary>
    static public void OnAdjustAttributionChanged(com.adjust.sdk.AdjustAttribution attributionData)
    {
        string strTrackerToken = attributionData.trackerToken != null ? attributionData.trackerToken : string.Empty;
        string strTrackerName = attributionData.trackerName != null ? attributionData.trackerName : string.Empty;
        string strNetwork = attributionData.network != null ? attributionData.network : string.Empty;
        string strCampaign = attributionData.campaign != null ? attributionData.campaign : string.Empty;
        string strAdgroup = attributionData.adgroup != null ? attributionData.adgroup : string.Empty;
        string strCreative = attributionData.creative != null ? attributionData.creative : string.Empty;
        string strClickLabel = attributionData.clickLabel != null ? attributionData.clickLabel : string.Empty;
        string strAdid = attributionData.adid != null ? attributionData.adid : string.Empty;

        AnalyticsManager.Instance.LogEvent(EventOpType.adjust_campaign, strTrackerToken, strTrackerName, strNetwork, strCampaign, strAdgroup, strCreative, strClickLabel, strAdid);
    }

    static public void OnAdjustDeferredDeeplink(string deeplinkURL)
    {
    }
}
