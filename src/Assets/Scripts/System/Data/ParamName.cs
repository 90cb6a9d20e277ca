/// <summary>
/// Holds string keys as public static fields, grouped by blank lines, and every value equals its
/// field name except TIME_STAMP, whose key is "ts". Reading a field instead of retyping the literal
/// keeps one spelling for each key.
/// </summary>
public class ParamName
{
    /// <summary>
    /// None of these fields is const or readonly, so any code can reassign one at runtime and every
    /// later read sees the new string; because they are not constants, they also cannot serve as
    /// switch case labels or attribute arguments.
    /// </summary>
    public static string TIME_STAMP = "ts";
    public static string hat_id = "hat_id";
    public static string diamonds = "diamonds";
    public static string quarters = "quarters";
    public static string stamina_saga = "stamina_saga";
    public static string stamina_tournament = "stamina_tournament";

    public static string price = "price";
    public static string result = "result";
    public static string score = "score";
    public static string fruit = "fruit";
    public static string ghosts = "ghosts";
    public static string secondary_completed = "secondary_completed";
    public static string level_secondary = "level_secondary";
    public static string status = "status";
    public static string continues_number = "continues_number";
    public static string game_id = "game_id";
    public static string chapter_id = "chapter_id";
    public static string level_id = "level_id";
    public static string last_level_id = "last_level_id";
    /// <summary>
    /// This is a different key string from last_level_id, so a value stored under one is not found
    /// under the other.
    /// </summary>
    public static string level_id_last_unlocked = "level_id_last_unlocked";

    public static string crowns_needed = "crowns_needed";
    public static string crowns_owned = "crowns_owned";
    public static string chest_type = "chest_type";
    public static string game_mode = "game_mode";
    public static string stage_id = "stage_id";
    public static string start_stage_id = "start_stage_id";
    public static string start_stage_id_played = "start_stage_id_played";
    public static string end_stage_id = "end_stage_id";

    public static string hint_id = "hint_id";
    public static string variation_id = "variation_id";
    public static string checkpoint = "checkpoint";

    public static string item_type = "item_type";
    public static string item_name = "item_name";
    public static string item_amount = "item_amount";
    public static string item_price = "item_price";

    public static string product = "product";
    public static string tranzaction = "tranzaction";

    /// <summary>
    /// As with the fields above, renaming one of these changes only the identifier, not the key
    /// string it holds.
    /// </summary>
    public static string tracker_token = "tracker_token";
    public static string tracker_name = "tracker_name";
    public static string adjust_network = "adjust_network";
    public static string adjust_campaign = "adjust_campaign";
    public static string ad_group = "ad_group";
    public static string creative = "creative";
    public static string click_label = "click_label";
    public static string adid = "adid";
}
