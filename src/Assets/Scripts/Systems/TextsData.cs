/*
 * Holds every UI string as a public TextEntity field on a ScriptableObject asset, filled in
 * through the Unity inspector, and looks the strings up by field name. There are two lookup paths:
 * GetByString uses reflection on a single field at each call, while InitDictionary reflects over
 * all public fields once and caches the TextEntity values by name for GetString and GetTextEntity.
 * Both paths read field values from the object held in GlobalDataManager.TXT rather than from this
 * instance. InitDictionary has to run before GetString or GetTextEntity, since both query
 * m_dictTexts without checking that it exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// fill with all texts the game has.
/// </summary>
public class TextsData : ScriptableObject {


	/// <summary>
	/// The Header and Space attributes only lay out the Unity inspector and have no effect on
	/// lookups. Each field's declared name is the key used by GetByString, InitDictionary and
	/// GetString, so renaming a field changes the string callers must pass, and the asset's
	/// serialized assignments are tied to that name as well.
	/// </summary>
	[Header ("--------------------------------")]
	[Space]
	[Header ("TextsData available texts:")]
	public TextEntity TIMER_H_M;
	public TextEntity TIMER_M_S;
	public TextEntity MAZE_TITLE;
    public TextEntity SAGA_PAUSED_TITLE;
    public TextEntity CLASSIC_PAUSED_TITLE;
    public TextEntity TIME_LEFT;
    public TextEntity GOAL_COMPLETED;
    public TextEntity LOCKED;
    [Header("--------------------------------")]
    public TextEntity OK;
    [Header("--------------------------------")]
    public TextEntity TAP_SCREEN_TO_CONTINUE;
    public TextEntity TAP_TO_CONTINUE;
    public TextEntity PACMAN_COPYRIGHT;
    [Header("--------------------------------")]
    public TextEntity BTN_MAIN_SAGA;
    public TextEntity BTN_MAIN_CLASSIC;
    public TextEntity BTN_MAIN_TOURNAMENTS;
    public TextEntity COMING_SOON;
    public TextEntity COMING_SOON_TOURNAMENTS;
    [Header("--------------------------------")]
    public TextEntity HELP_MENU_TITLE;
    public TextEntity HELP_GAMEPLAY_TUTORIAL;
    public TextEntity BTN_HELP_SAGA_BASICS;
    public TextEntity HELP_SAGA_BASICS_CLEAR_MAZE;
    public TextEntity HELP_SAGA_BASICS_COMPLETE_GOAL;
    public TextEntity HELP_SAGA_BASICS_GATE;
    public TextEntity HELP_SAGA_BASICS_EPIC_CHEST;

    public TextEntity BTN_HELP_SAGA_HATS;
    public TextEntity HELP_SAGA_HATS_HAT;
    public TextEntity HELP_SAGA_HATS_FUEL;
    public TextEntity HELP_SAGA_HATS_ACTIVATE;
    public TextEntity HELP_SAGA_HATS_TAP_TO_LEARN;

    public TextEntity BTN_HELP_SAGA_LEVEL_VARIATIONS;
    public TextEntity HELP_SAGA_VARIATIONS_DESC;
    public TextEntity HELP_SAGA_VARIATIONS_TAP_TO_LEARN;

    public TextEntity HELP_CLASSIC_DESC;
    public TextEntity HELP_CLASSIC_QUARTER;
    public TextEntity HELP_CLASSIC_NO_STAGES;
    public TextEntity HELP_CLASSIC_DIFFICULTY;
    public TextEntity HELP_CLASSIC_CHESTS;
    public TextEntity HELP_CLASSIC_CHECK_POINT;


    public TextEntity HELP_CLIENT_VERSION;
    [Header("--------------------------------")]
    public TextEntity GOAL_EAT_X_MOVING_FRUITS;
    public TextEntity GOAL_EAT_X_MOVING_FRUITS_USING_HAT;
    [Space]
    public TextEntity GOAL_EAT_X_FRUITS;
    public TextEntity GOAL_EAT_X_FRUITS_USING_HAT;
    [Space]
    public TextEntity GOAL_GET_X_SCORE;
    public TextEntity GOAL_GET_X_SCORE_USING_HAT;
    [Space]
    public TextEntity GOAL_EAT_X_GHOSTS;
    public TextEntity GOAL_EAT_X_GHOSTS_USING_HAT;
    [Space]
    public TextEntity GOAL_EAT_X_GHOST_IDS;
    public TextEntity GOAL_EAT_X_GHOST_IDS_USING_HAT;
    [Space]
    public TextEntity GOAL_EAT_EACH_GHOST_ONCE;
    public TextEntity GOAL_EAT_EACH_GHOST_ONCE_USING_HAT;
    [Space]
    public TextEntity GOAL_DON_T_LOSE_ANY_LIVES;
    public TextEntity GOAL_DON_T_LOSE_ANY_LIVES_USING_HAT;
    [Space]
    public TextEntity GOAL_DON_T_EAT_GHOSTS;
    public TextEntity GOAL_DON_T_EAT_GHOSTS_USING_HAT;
    [Space]
    public TextEntity GOAL_DON_T_EAT_GHOST_IDS;
    public TextEntity GOAL_DON_T_EAT_GHOST_IDS_USING_HAT;
    

    [Header("--------------------------------")]
    public TextEntity HAT_NONE;
    public TextEntity HAT_PIRATE;
    public TextEntity HAT_ZEUS;
    public TextEntity HAT_MAGICIAN;
    public TextEntity HAT_ALIEN;
    [Header("--------------------------------")]
    public TextEntity HAT_DESC_NONE;
    public TextEntity HAT_DESC_PIRATE;
    public TextEntity HAT_DESC_ZEUS;
    public TextEntity HAT_DESC_MAGICIAN;
    public TextEntity HAT_DESC_ALIEN;

    public TextEntity ALL_HATS_BOTTOM;

    [Header("--------------------------------")]
    public TextEntity HAT_ABILITY_NAME_PIRATE;
    public TextEntity HAT_ABILITY_DESC_PIRATE;

    public TextEntity HAT_ABILITY_NAME_ZEUS;
    public TextEntity HAT_ABILITY_DESC_ZEUS;

    public TextEntity HAT_ABILITY_NAME_MAGICIAN;
    public TextEntity HAT_ABILITY_DESC_MAGICIAN;

    public TextEntity HAT_ABILITY_NAME_ALIEN;
    public TextEntity HAT_ABILITY_DESC_ALIEN;

    public TextEntity HAT_INFO_TITLE;
    public TextEntity HAT_INFO_ABILITY_TRIGGER;
    public TextEntity HAT_INFO_ABILITY_TRIGGER_DESC;


    [Header("--------------------------------")]
    public TextEntity NAME_FOR__DIAMONDS;
    public TextEntity NAME_FOR__SAGA_STAMINA;
    public TextEntity NAME_FOR__TOURNAMENT_STAMINA;
	public TextEntity NAME_FOR__MAGIC_DUST_PIRATE;
	public TextEntity NAME_FOR__MAGIC_DUST_ZEUS;
	public TextEntity NAME_FOR__MAGIC_DUST_MAGICIAN;
	public TextEntity NAME_FOR__MAGIC_DUST_ALIEN;
    public TextEntity NAME_FOR__QUARTERS;
    public TextEntity NAME_FOR__INGAME_LIFE;

    [Header("--------------------------------")]
    public TextEntity TITLE_AVAILABLE_STAMINA_SAGA;
    public TextEntity TITLE_FULL_STAMINA_SAGA;
    public TextEntity TITLE_OUT_OF_STAMINA_SAGA;
    public TextEntity TITLE_AVAILABLE_STAMINA_TOURNAMENT;
    public TextEntity TITLE_FULL_STAMINA_TOURNAMENT;
    public TextEntity TITLE_OUT_OF_STAMINA_TOURNAMENT;
    public TextEntity TITLE_AVAILABLE_QUARTERS;
    public TextEntity TITLE_OUT_OF_QUARTERS;
    public TextEntity OUT_OF_QUARTERS_GET_PACK;
    public TextEntity TIME_TO_NEXT_STAMINA_UNIT;

    [Header("--------------------------------")]
    public TextEntity BLINKY;
    public TextEntity PINKY;
    public TextEntity INKY;
    public TextEntity CLYDE;

    [Header("--------------------------------")]
    public TextEntity NOTIF_SAGA_STAMINA_TITLE;
    public TextEntity NOTIF_SAGA_STAMINA_BODY;
    public TextEntity NOTIF_TOURNAMENT_STAMINA_TITLE;
    public TextEntity NOTIF_TOURNAMENT_STAMINA_BODY;
    public TextEntity NOTIF_FREE_CHEST_TITLE;
    public TextEntity NOTIF_FREE_CHEST_BODY;
    public TextEntity NOTIF_INACTIVITY_1_TITLE;
    public TextEntity NOTIF_INACTIVITY_1_BODY;
    public TextEntity NOTIF_INACTIVITY_2_TITLE;
    public TextEntity NOTIF_INACTIVITY_2_BODY;
    public TextEntity NOTIF_INACTIVITY_3_TITLE;
    public TextEntity NOTIF_INACTIVITY_3_BODY;


    [Header("--------------------------------")]
    public TextEntity OUT_OF_MAGIC_DUST;

    public TextEntity RECHARGE;
    public TextEntity RECHARGE_FREE;
    public TextEntity TITLE_SELECT_A_HAT;
    public TextEntity HAT_UNLOCKS_AT_LEVEL;
    public TextEntity HAT_UNLOCKED_SPECIAL_LEVEL_LOCKED;
    public TextEntity TRY_TO_PLAY_WITHOUT_HAT_SELECTED;
    public TextEntity FREE_CHARGES;
    public TextEntity FIND_FUEL;
    public TextEntity RECHARGE_FREE_HINT;

    [Header("--------------------------------")]
    public TextEntity FREE_CHEST_TITLE;
    public TextEntity SCORE_CHEST_TITLE;
    public TextEntity EPIC_CHEST_TITLE;
    public TextEntity TAP_TO_OPEN;
    public TextEntity SCORE_TITLE;
    public TextEntity READY;

	[Header("--------------------------------")]
    public TextEntity EPIC_CHEST_COLLECT_ALL;
	public TextEntity EPIC_CHEST_COMPLETED;
    public TextEntity EPIC_CHEST_ALREADY_CLAIMED;
    public TextEntity WORLD_0_ITEM_NAME;
    public TextEntity WORLD_0_ITEMS_NAME;
    public TextEntity WORLD_1_ITEM_NAME;
    public TextEntity WORLD_1_ITEMS_NAME;
    public TextEntity WORLD_2_ITEM_NAME;
    public TextEntity WORLD_2_ITEMS_NAME;
    public TextEntity WORLD_3_ITEM_NAME;
    public TextEntity WORLD_3_ITEMS_NAME;
    public TextEntity WORLD_4_ITEM_NAME;
    public TextEntity WORLD_4_ITEMS_NAME;

    [Header("--------------------------------")]
    public TextEntity CONTINUE_LIFE;
    public TextEntity CONTINUE_LIVES;
    public TextEntity CONTINUE_TIME;
    public TextEntity CONTINUE_LIFE_AND_TIME;
    public TextEntity CONTINUE_LIVES_AND_TIME;

    [Header("--------------------------------")]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_MOVING_FRUIT;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_MOVING_FRUIT;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_MOVING_BAD_FRUIT;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_MOVING_BAD_FRUIT;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_HIDING_PLACE;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_HIDING_PLACE;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_FIRE__STATIC_BLUE_GHOSTS;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_FIRE__STATIC_BLUE_GHOSTS;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_FIRE__STATIC_BLUE_GHOSTS_ON_OFF;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_FIRE__STATIC_BLUE_GHOSTS_ON_OFF;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_FIRE__STATIC_KILL_GHOSTS_ON_OFF;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_FIRE__STATIC_KILL_GHOSTS_ON_OFF;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_FIRE__MOVING_BLUE_GHOSTS;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_FIRE__MOVING_BLUE_GHOSTS;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_SPEED_BUMP;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_SPEED_BUMP;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_SPEED_HIGH;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_SPEED_HIGH;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_PORTAL;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_PORTAL;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_VORTEX;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_VORTEX;
    [Space]
    public TextEntity TUTORIAL_TITLE_GAMEPLAY_VAR_TIMED_LEVEL;
    public TextEntity TUTORIAL_DESC_GAMEPLAY_VAR_TIMED_LEVEL;

    public TextEntity VARIATION_POPUP_TITLE;

    [Header("--------------------------------")]
    public TextEntity TUTORIAL_SAGA_LEVEL_1_V2_STAGE0_HINT;
    public TextEntity TUTORIAL_SAGA_LEVEL_1_V2_STAGE1_HINT;
    public TextEntity TUTORIAL_SAGA_LEVEL_1_V2_STAGE2_HINT;
    public TextEntity TUTORIAL_SAGA_LEVEL_1_V2_EAT_ALL_HINT;
    public TextEntity TUTORIAL_SAGA_LEVEL_1_V2_SWIPE_HINT;
    public TextEntity TUTORIAL_SAGA_LEVEL_1_V2_POWER_PELLET_HINT;
    public TextEntity TUTORIAL_SAGA_LEVEL_1_V2_LOSE_LIFE_HINT;
    [Header("--------------------------------")]
    public TextEntity TUTORIAL_SAGA_INTRO_LEVEL2_GOAL;
    public TextEntity TUTORIAL_SAGA_INTRO_LEVEL2_SELECT_HAT;
    [Header("--------------------------------")]
    public TextEntity CHEST_REWARD_DIAMONDS;
    public TextEntity CHEST_REWARD_SAGA_STAMINA;
    public TextEntity CHEST_REWARD_TOURNAMENT_STAMINA;
    public TextEntity CHEST_REWARD_MAGIC_DUST_XXX;
    public TextEntity CHEST_REWARD_QUARTERS;
    [Header("--------------------------------")]
    public TextEntity TUTORIAL_SAGA_MAP_LEVEL_2_OPEN_HINT;
    public TextEntity TUTORIAL_SAGA_MAP_HOME_BUTTON_HINT;
    [Header("--------------------------------")]
    public TextEntity SAGA_GATE_LAST_LEVEL_CLEARED_AND_NOT_ENOUGH_PIZZA_HINT;
    public TextEntity SAGA_GATE_CLICK_ON_LOCKED_GATE_HINT;
    [Header("--------------------------------")]
    public TextEntity REFILL;
    public TextEntity REFILL_FREE;
    public TextEntity REFILL_NOW;
    public TextEntity FREE_REFILL;
    [Header("--------------------------------")]
    public TextEntity FREE_SAGA_STAMINA_CHARGE_HINT;
    public TextEntity FREE_HAT_CHARGE_HINT;
    public TextEntity FREE_LIVE_CONTINUE_HINT;
    public TextEntity FREE_TIME_CONTINUE_HINT;

    [Header("--------------------------------")]
    public TextEntity MAIN_MENU_FREE_CHEST_HINT;
    public TextEntity MAIN_MENU_FREE_CHEST_TIMER_HINT;
    public TextEntity MAIN_MENU_SAGA_HINT;

    [Header("--------------------------------")]
    public TextEntity SAGA_RESULTS_WIN_MENU_SCORE_CHESTS_HINT;
    public TextEntity SAGA_RESULTS_WIN_MENU_LEVEL1_NEXT_BTN_HINT;
    public TextEntity SAGA_RESULTS_WIN_MENU_LEVEL2_NEXT_BTN_HINT;
    [Header("--------------------------------")]
    public TextEntity NEXT_CHEST;
    public TextEntity STAGE_NO;
    public TextEntity CLASSIC_INTRO_PLAY_HINT;
    public TextEntity NO_MORE_CLASSIC_CHESTS;
    public TextEntity STAGE_NO_COMPLETED;
    public TextEntity STATISTIC_PELLETS_EATEN;
    public TextEntity STATISTIC_POWER_PELLETS_EATEN;
    public TextEntity STATISTIC_FRUITS_EATEN;
    public TextEntity STATISTIC_GHOSTS_EATEN;

    [Header("--------------------------------")]
    public TextEntity OUT_OF_DIAMONDS_TITLE;
    public TextEntity OUT_OF_DIAMONDS_STAMINA_SAGA;
    public TextEntity OUT_OF_DIAMONDS_QUARTERS;
    public TextEntity OUT_OF_DIAMONDS_MAGIC_DUST;
    public TextEntity OUT_OF_DIAMONDS_CONTINUE;
    public TextEntity ABANDON_GAME;
    public TextEntity QUIT_GAME;
    public TextEntity YES;
    public TextEntity NO;
    [Header("--------------------------------")]
    public TextEntity GAMEPLAY_SWIPE_HINT;
    public TextEntity GAMEPLAY_STAGE;

    [Header("--------------------------------")]
    public TextEntity SECONDS_ABREV;
    /// <summary>
    /// The key is TITILE_AVAILABLE_DIAMONDS, spelled exactly as declared; because keys come from
    /// field names, any other spelling misses.
    /// </summary>
    public TextEntity TITILE_AVAILABLE_DIAMONDS;
    public TextEntity BLINKY_WINS;
    public TextEntity TRY_AGAIN;


    [Header("--------------------------------")]
    public TextEntity CLASSIC_CHESTS_INFO_POPUP_TITLE;
    public TextEntity CLASSIC_CHEST_COMPLETED_INFO;
    public TextEntity CLASSIC_CHEST_COMPLETE_INFO;

    [Header("--------------------------------")]
    public TextEntity PLAY_BTN_LABEL_PRICE;
    public TextEntity ABANDON_GAME_YES;
    public TextEntity ABANDON_GAME_NO;
    
    [Header("--------------------------------")]
    public TextEntity CONTINUE_TITLE_POPUP;
    public TextEntity CONTINUE_BUTTON_FREE;
    public TextEntity CONTINUE_BUTTON;
    public TextEntity BUY;

    [Header("--------------------------------")]
    public TextEntity SURVEY_MAIN_MENU_BTN;
    public TextEntity SURVEY_TITLE;
    public TextEntity SURVEY_DESC_1;
    public TextEntity SURVEY_DESC_2;
    public TextEntity SURVEY_BTN;
    public TextEntity SURVEY_REWARD_TITLE;
    public TextEntity CLAIM;

    public TextEntity YOU_ARE_OFFLINE;

    /// <summary>
    /// Cache from field name to TextEntity, built by InitDictionary and read by GetString and
    /// GetTextEntity. It is private, so Type.GetFields (which returns public members only) never
    /// returns it, and Unity does not serialize it; it stays null until InitDictionary runs.
    /// </summary>
    private Dictionary<string, TextEntity> m_dictTexts;

    /// <summary>
    /// m_eLanguage is public but is not a TextEntity, so InitDictionary's as-cast gives null for it
    /// and it never enters the dictionary. GetByString("m_eLanguage") likewise returns null rather
    /// than failing.
    /// </summary>
    [Header("TextsData profile:")]
    public EAppSuportedLanguage m_eLanguage = EAppSuportedLanguage.EN;


    //************************
    //END CONFIGURABLE SECTION
    //************************


    public class TextEntityName {
        public string key;
        public TextEntity value;
    }


    /// <summary>
    /// Looks up one text by field name, using reflection on every call and bypassing the
    /// dictionary, so it works before InitDictionary has run.
    /// </summary>
    public TextEntity GetByString (string name)
    {
        System.Type type = typeof(TextsData);
        // GetField with only a name matches public fields by exact, case-sensitive name. An
        // unknown name yields null here, and the GetValue call below then throws a
        // NullReferenceException, unlike GetString, which returns an empty string for a missing
        // key.
        FieldInfo info = type.GetField(name);
        TextEntity data = null;
        // The value is read from GlobalDataManager.TXT, not from this, so that target must be a
        // TextsData instance; GetValue throws if it is null or of another type. For example,
        // GetByString("OK") returns the OK field of that instance.
        data = info.GetValue(GlobalDataManager.TXT) as TextEntity;
        return data;
    }

    /// <summary>
    /// Fills m_dictTexts with every public field whose value is a non-null TextEntity, keyed by the
    /// field name.
    /// </summary>
    public void InitDictionary ()
    {
        // The null check turns later calls into no-ops, so the cache holds the field values as
        // they were at the first call; entities assigned to fields afterwards are not picked up.
        if (m_dictTexts != null)
            return;

        m_dictTexts = new Dictionary<string, TextEntity>();

        System.Type type = typeof(TextsData);
        // GetFields returns public fields only, in no guaranteed order; the order does not matter
        // here because entries are keyed by name.
        FieldInfo[] fields = type.GetFields();

        for (int i = 0; i < fields.Length; i++)
        {
            TextEntity data = null;
            // Values come from GlobalDataManager.TXT, so that object must already be set when this
            // runs. The as-cast turns fields that are not TextEntity, such as m_eLanguage, into
            // null.
            data = fields[i].GetValue(GlobalDataManager.TXT) as TextEntity;
            // Fields left null in the asset are skipped, so their keys are absent and GetString
            // reports them as an empty string.
            if (data != null)
            {
                // Add throws on a repeated key; the guard at the top stops the loop from ever
                // running a second time into the same dictionary.
                m_dictTexts.Add(fields[i].Name, data);
            }
        }
    }

    /// <summary>
    /// Returns the str of the cached entity for key, or an empty string when the key is absent.
    /// InitDictionary must have run first: while m_dictTexts is still null, TryGetValue throws. A
    /// null key makes Dictionary throw ArgumentNullException.
    /// </summary>
    public string GetString(string key)
    {
        TextEntity text = null;

        // TryGetValue leaves text null on a miss, and the check below turns that into
        // string.Empty. For example, GetString("yes") misses because the key is YES and matching
        // is case-sensitive.
        m_dictTexts.TryGetValue(key, out text);

        if (text == null)
            return string.Empty;

        return text.str;
    }

    /// <summary>
    /// Does the same cache lookup as GetString but hands back the whole entity, or null when the
    /// key is absent, so callers must check for null. It also needs InitDictionary to have run
    /// first.
    /// </summary>
    public TextEntity GetTextEntity(string key)
    {
        TextEntity text = null;
        m_dictTexts.TryGetValue(key, out text);

        return text;
    }
}
