/// <summary>
/// Progress of a teleport: not started, entering, exiting, then done.
/// </summary>
public enum ETeleportState
{
	NONE,
	ENTER,
	EXIT,
	DONE,
}
