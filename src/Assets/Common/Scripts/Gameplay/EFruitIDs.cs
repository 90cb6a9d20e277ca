/// <summary>
/// Fruit kinds, matched to names and sprites by FruitNameAndSpritePerTypedata entries.
/// </summary>
public enum EFruitIDs
{
    CHERRY,
    STRAWBERRY,
    ORANGE,
    APPLE,
    MELON,
    GALAXIAN,
    BELL,
    KEY,
}
