/// <summary>
/// ZERO is the no-direction value and, as the first member, the default.
/// </summary>
public enum EDirectionVector2Type
{
	ZERO,
	LEFT,
	RIGHT,
	UP,
	DOWN,
}
