// Stand-in for Unity's UnityEngine.RuntimePlatform: the player is an Android phone.
namespace UnityEngine
{
    /// <summary>
    /// Only some of Unity's values, with the numbers Unity gives them.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }
}
