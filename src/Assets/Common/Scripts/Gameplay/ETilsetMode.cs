/// <summary>
/// Whether a progress uses one tileset or one per stage.
/// </summary>
public enum ETilsetMode
{
    SINGLE,
    PER_STAGE,
}
