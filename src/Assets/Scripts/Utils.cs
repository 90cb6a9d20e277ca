using UnityEngine;

public static class Utils
{
	// positions are in tiles; a thousandth of a tile is "the same place"
	private const float FLOAT_EPSILON = 0.001f;

	public static bool AreFloatsEqual(float a, float b)
	{
		return Mathf.Abs(a - b) < FLOAT_EPSILON;
	}

	public static bool AreVector2Equal(Vector2 a, Vector2 b)
	{
		return AreFloatsEqual(a.x, b.x) && AreFloatsEqual(a.y, b.y);
	}

	// false when going from "from" to "to" reaches or passes "test"; no move at all stays on its side
	public static bool AreFloatsOnSameSideOfTest(float from, float to, float test)
	{
		if (AreFloatsEqual(from, to))
		{
			return true;
		}
		return (from < test && to < test) || (from > test && to > test);
	}

	// frees what nothing references any more (the textures replaced by a new maze)
	public static void UnloadUnusedAssets()
	{
		System.GC.Collect();
	}
}
