// Stand-in for the Flurry plugin's LogLevel: how much the plugin logs (only the level the game sets).
namespace Analytics
{
    public enum LogLevel
    {
        Debug = 2
    }
}
