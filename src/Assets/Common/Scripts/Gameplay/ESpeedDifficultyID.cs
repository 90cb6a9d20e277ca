/// <summary>
/// Speed difficulty keys for the settings lists; SPEED_ORIGINAL is the only value.
/// </summary>
public enum ESpeedDifficultyID
{
    SPEED_ORIGINAL,
}
