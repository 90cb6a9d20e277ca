public static class Globals
{
    public const int NO_OBJECTIVES = 1;         // a saga maze has one goal (m_arrGameObjectives[0])
    public const int NO_CHESTS_SCORE = 3;       // score chests per saga maze / world
}
