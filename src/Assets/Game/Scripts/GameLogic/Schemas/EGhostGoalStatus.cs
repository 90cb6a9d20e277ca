/// <summary>
/// Three goal states for a ghost: HIDE, EAT_ME and DON_T_EAT_ME.
/// </summary>
public enum EGhostGoalStatus
{
    HIDE,
    EAT_ME,
    DON_T_EAT_ME,
}
