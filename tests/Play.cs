using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Plays the game as example/ does: its scenes and its typed commands, on saved progress that a test sets.
static class Play
{
	public static void Start(int scene, params (string key, int value)[] progress)
	{
		// Cleared first so that no test sees another's progress.
		PlayerPrefs.DeleteAll();
		foreach ((string key, int value) in progress)
		{
			PlayerPrefs.SetInt(key, value);
		}
		// A previous test may leave time paused at 0.
		Time.timeScale = 1f;
		Program.Start(scene);
	}

	public static void Type(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Run(line);
		}
	}

	// What the stand-ins print (ads, analytics) while the lines are played.
	public static string Printed(params string[] lines)
	{
		// The console is restored even when a line throws, so later output is not lost.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Type(lines);
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static GameObject Named(string name)
	{
		// The first object of that name in load order; throws when there is none.
		return Host.Objects.First(go => go.name == name);
	}

	public static string Text(string name)
	{
		return Named(name).GetComponent<Text>().text;
	}
}
