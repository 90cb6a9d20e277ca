// Stand-in for the Adjust SDK's AdjustEnvironment: which Adjust backend the app reports to.
namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }
}
