/// <summary>
/// Hint arrow direction: none, up or down; NONE is zero.
/// </summary>
public enum EHintArrowType
{
	NONE,
	UP,
	DOWN,
}
