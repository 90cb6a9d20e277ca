/// <summary>
/// The languages the app supports; English is the only value.
/// </summary>
public enum EAppSuportedLanguage
{
    EN,
}
