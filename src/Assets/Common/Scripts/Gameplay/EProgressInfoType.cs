/// <summary>
/// Game mode a ProgressInfoData asset describes: classic, saga or mazes.
/// </summary>
public enum EProgressInfoType
{
    CLASSIC,
    SAGA,
    MAZES,
}
