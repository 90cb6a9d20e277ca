// a StageMazeData field that no script reads (yet); kept so the maze asset keeps its shape
[System.Serializable]
public class StageMazeOtherColors
{
}
