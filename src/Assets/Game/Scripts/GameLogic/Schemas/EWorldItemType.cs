/// <summary>
/// World item kinds, numbered 0 to 4 in declaration order.
/// </summary>
public enum EWorldItemType
{
    WORLD_0_ITEM,
    WORLD_1_ITEM,
    WORLD_2_ITEM,
    WORLD_3_ITEM,
    WORLD_4_ITEM,
}
