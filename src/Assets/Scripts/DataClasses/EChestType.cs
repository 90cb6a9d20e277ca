/// <summary>
/// Chest kinds, with NONE first so that it is the default value.
/// </summary>
public enum EChestType
{
    NONE,
    EPIC,
    FREE,
    SCORE,
    INGAME_DROP_REWARD,
    CLASSIC_TIER,
}
