// Stand-in for the Flurry plugin's IAnalytics: the calls the game makes on Flurry through this interface.
namespace Analytics
{
    public interface IAnalytics
    {
        void StartSession(string apiKeyIOS, string apiKeyAndroid);
        void LogUserID(string userID);
        void SetLogLevel(LogLevel level);
    }
}
