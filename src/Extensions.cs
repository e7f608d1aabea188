/*
 * Small helpers used across the game: Childs copies a transform's children into an array, so
 * callers can loop while children change; RandomItem returns the default value for an empty array
 * or list; RandomizeXZ, Y and XZ jitter or split vectors on the ground plane.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
	public static Transform[] Childs(this Transform transform)
	{
		var childs = new Transform[transform.childCount];
		for (int i = 0; i < childs.Length; i++)
			childs[i] = transform.GetChild(i);
		return childs;
	}
	
	public static T RandomItem<T>(this T[] items)
	{
		// Random.Range with int arguments excludes its maximum, so the index stays between 0 and
		// Length − 1.
		return items.Length == 0 ? default(T) : items[Random.Range(0, items.Length)];
	}
	
	public static T RandomItem<T>(this List<T> items)
	{
		return items.Count == 0 ? default(T) : items[Random.Range(0, items.Count)];
	}
	
	public static Vector3 RandomizeXZ(this Vector3 vector, float range)
	{
		return vector + new Vector3(Random.Range(-range, range), 0, Random.Range(-range, range));
	}
	
	public static void Set(this Transform transform, Transform source)
	{
		transform.position = source.position;
		transform.rotation = source.rotation;
	}
	
	public static Vector3 Y(this Vector3 vector)
	{
		return new Vector3(0, vector.y, 0);
	}
	
	public static Vector3 XZ(this Vector3 vector)
	{
		return new Vector3(vector.x, 0, vector.z);
	}
}

public static class QuaternionExtensions
{
	public static Quaternion RandomYRotation()
	{
		return Quaternion.Euler(0, Random.Range(0f, 360f), 0);
	}
}
