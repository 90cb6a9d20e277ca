// Stand-in for Unity's UnityEngine.Assertions.Assert: only the raiseExceptions switch src sets.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static bool raiseExceptions = false;
    }
}
