/*
 * An integer vector for moving on the grid. It provides the named unit directions, arithmetic to
 * reverse a direction or scale it into a world offset, value equality, and conversion to and from
 * EDirectionVector2Type. It also has helpers that pick a direction between two points, pick one at
 * random, or turn one a quarter clockwise. Every operation returns a new value.
 */
using System;
using UnityEngine;

// A grid direction: x to the right, y up (a row offset is -y)
[Serializable]
public struct DirectionVector2
{
	public int x;
	public int y;

	public DirectionVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// Each property builds a new value on every read; one is not a unit direction, so the enum
	/// conversion maps it to ZERO.
	/// </summary>
	public static DirectionVector2 zero { get { return new DirectionVector2(0, 0); } }
	public static DirectionVector2 one { get { return new DirectionVector2(1, 1); } }
	public static DirectionVector2 up { get { return new DirectionVector2(0, 1); } }
	public static DirectionVector2 down { get { return new DirectionVector2(0, -1); } }
	public static DirectionVector2 left { get { return new DirectionVector2(-1, 0); } }
	public static DirectionVector2 right { get { return new DirectionVector2(1, 0); } }

	public static DirectionVector2 operator +(DirectionVector2 a, DirectionVector2 b)
	{
		return new DirectionVector2(a.x + b.x, a.y + b.y);
	}

	/// <summary>
	/// Reversing a direction is written as -1 * d, because no unary minus is defined.
	/// </summary>
	public static DirectionVector2 operator *(int k, DirectionVector2 d)
	{
		return new DirectionVector2(k * d.x, k * d.y);
	}

	/// <summary>
	/// Turns a direction into a world offset; for example, right * 0.5f gives (0.5, 0).
	/// </summary>
	public static Vector2 operator *(DirectionVector2 d, float k)
	{
		return new Vector2(d.x * k, d.y * k);
	}

	public static bool operator ==(DirectionVector2 a, DirectionVector2 b)
	{
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(DirectionVector2 a, DirectionVector2 b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return (obj is DirectionVector2) && (this == (DirectionVector2)obj);
	}

	/// <summary>
	/// Consistent with ==: equal x and y always give equal hashes.
	/// </summary>
	public override int GetHashCode()
	{
		return (x * 397) ^ y;
	}

	public static EDirectionVector2Type GetDirectionType_FromVector2(DirectionVector2 direction)
	{
		if (direction == up)
			return EDirectionVector2Type.UP;
		if (direction == left)
			return EDirectionVector2Type.LEFT;
		if (direction == down)
			return EDirectionVector2Type.DOWN;
		if (direction == right)
			return EDirectionVector2Type.RIGHT;
		return EDirectionVector2Type.ZERO;
	}

	public static DirectionVector2 GetDirectionVector2_FromType(EDirectionVector2Type eType)
	{
		switch (eType)
		{
			case EDirectionVector2Type.UP:		return up;
			case EDirectionVector2Type.LEFT:	return left;
			case EDirectionVector2Type.DOWN:	return down;
			case EDirectionVector2Type.RIGHT:	return right;
			default:							return zero;
		}
	}

	// the axis-aligned unit direction from one point towards another (along the larger difference)
	public static DirectionVector2 GetDirectionVector2_BetweenPoints(Vector2 from, Vector2 to)
	{
		Vector2 delta = to - from;
		// A delta that is near zero on both axes counts as no direction.
		if (Utils.AreFloatsEqual(delta.x, 0.0f) && Utils.AreFloatsEqual(delta.y, 0.0f))
			return zero;
		// Ties go to the horizontal axis: from (0, 0) to (2, -2) gives right.
		if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
			return (delta.x > 0.0f) ? right : left;
		return (delta.y > 0.0f) ? up : down;
	}

	public static DirectionVector2 GetRandomDirection()
	{
		// Random.Range with int bounds excludes the maximum, so each of 0 to 3 maps to one
		// direction.
		switch (UnityEngine.Random.Range(0, 4))
		{
			case 0:		return up;
			case 1:		return right;
			case 2:		return down;
			default:	return left;
		}
	}

	// up -> right -> down -> left -> up
	public static DirectionVector2 GetNextDirection_Clockwise(DirectionVector2 direction)
	{
		// Maps (x, y) to (y, -x): up (0, 1) becomes right (1, 0), left (-1, 0) becomes up (0, 1),
		// and zero stays zero.
		return new DirectionVector2(direction.y, -direction.x);
	}
}
