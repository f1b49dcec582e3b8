/*
 * Helpers for picking random elements from arrays, plus a child lister for transforms. RandomItem
 * draws an index with Unity's integer Random.Range, which excludes the upper bound, so every index
 * can be drawn and an empty array throws. RandomArray fills a new array of count items. Only when
 * count is below the source length does it re-draw items already present; otherwise repeats are
 * allowed.
 */
using System;
using UnityEngine;

public static class ArrayExtensions
{
	public static T RandomItem<T>(this T[] array)
	{
		return array[UnityEngine.Random.Range(0, array.Length)];
	}

	public static T[] RandomArray<T>(this T[] array, int count)
	{
		T[] result = new T[count];
		for (int i = 0; i < count; i++)
		{
			if (count < array.Length)
			{
				T item = array.RandomItem();
				while (result.Contains(item))
				{
					item = array.RandomItem();
				}
				result[i] = item;
			}
			else
			{
				result[i] = array.RandomItem();
			}
		}
		return result;
	}

	public static T[] RandomArray<T>(this T[] array, int count, bool canRepeat)
	{
		T[] result = new T[count];
		for (int i = 0; i < count; i++)
		{
			if (count < array.Length)
			{
				T item = array.RandomItem();
				// With canRepeat true the distinct-draw loop is skipped, so this overload can
				// repeat items even when count is smaller than the source.
				if (!canRepeat)
				{
					while (result.Contains(item))
					{
						item = array.RandomItem();
					}
				}
				result[i] = item;
			}
			else
			{
				result[i] = array.RandomItem();
			}
		}
		return result;
	}

	/// <summary>
	/// Null slots are skipped, so searching for null returns false.
	/// </summary>
	public static bool Contains<T>(this T[] array, T obj)
	{
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] != null && array[i].Equals(obj))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns every child except the one at index 0; with 3 children it returns children 1 and 2.
	/// At least one child is required.
	/// </summary>
	public static Transform[] Childs(this Transform transform)
	{
		Transform[] array = new Transform[transform.childCount - 1];
		for (int i = 1; i < transform.childCount; i++)
		{
			array[i - 1] = transform.GetChild(i);
		}
		return array;
	}
}
