// Stand-in for the GBNHZ ad SDK (GBNHZinit, GBNHZshow, DelayedAds). There is no ad network here: the start-up tells each
// listener `false` on a later frame, and an ad that would be shown is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GBNHZinit
{
	static readonly List<Action<bool>> listeners = new List<Action<bool>>();

	public static void AddOnLoadListener(Action<bool> listener)
	{
		listeners.Add(listener);
		SdkAnswer.Later(delegate
		{
			if (listeners.Remove(listener))
			{
				listener(false);
			}
		});
	}

	public static void RemoveOnLoadListener(Action<bool> listener)
	{
		listeners.Remove(listener);
	}
}

public class GBNHZshow
{
	public static readonly GBNHZshow Instance = new GBNHZshow();

	public void Show(string placement)
	{
		Console.WriteLine("[ads] show " + placement);
	}
}

public static class DelayedAds
{
	public static void ShowDelayed(float seconds)
	{
		Console.WriteLine("[ads] delayed ad in " + seconds + " s");
	}
}

// Part of the SDK stand-ins: hands an SDK's answer to the game on a later frame, never inside the call that asked.
internal class SdkAnswer : MonoBehaviour
{
	public static void Later(Action answer)
	{
		SdkAnswer runner = new GameObject("SdkAnswer").AddComponent<SdkAnswer>();
		runner.StartCoroutine(runner.Answer(answer));
	}

	IEnumerator Answer(Action answer)
	{
		yield return 0;
		base.gameObject.SetActive(false);
		answer();
	}
}
