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
		T[] array2 = new T[count];
		for (int i = 0; i < count; i++)
		{
			if (count < array.Length)
			{
				T t = array.RandomItem<T>();
				while (array2.Contains(t))
				{
					t = array.RandomItem<T>();
				}
				array2[i] = t;
			}
			else
			{
				array2[i] = array.RandomItem<T>();
			}
		}
		return array2;
	}

	public static T[] RandomArray<T>(this T[] array, int count, bool canRepeat)
	{
		T[] array2 = new T[count];
		for (int i = 0; i < count; i++)
		{
			if (count < array.Length)
			{
				T t = array.RandomItem<T>();
				if (!canRepeat)
				{
					while (array2.Contains(t))
					{
						t = array.RandomItem<T>();
					}
				}
				array2[i] = t;
			}
			else
			{
				array2[i] = array.RandomItem<T>();
			}
		}
		return array2;
	}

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
