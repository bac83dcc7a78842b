// Stand-in for the NGUI plug-in: the helpers of NGUITools that the game's scripts call.
using UnityEngine;

public static class NGUITools
{
	// A copy of the prefab made a child of the parent, with the prefab's own local position,
	// rotation and scale.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform original = prefab.transform;
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = original.localPosition;
			t.localRotation = original.localRotation;
			t.localScale = original.localScale;
		}
		return go;
	}

	// Unlike Random.Range with ints, the maximum can come out.
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}
}
