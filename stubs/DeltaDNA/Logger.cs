// Stand-in for the DeltaDNA SDK's Logger: only its Level enum (the level the game sets), passed to DDNA.SetLoggingLevel.
namespace DeltaDNA
{
    public static class Logger
    {
        public enum Level
        {
            DEBUG = 0
        }
    }
}
