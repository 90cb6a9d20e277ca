/// <summary>
/// Coffee break chosen per stage in MazePerStageData; NONE means no break.
/// </summary>
public enum EProgressCoffeeBreakTYPE
{
    NONE,
    COFFEE_BREAK_1,
    COFFEE_BREAK_2,
    COFFEE_BREAK_3,
}
