// The host's part, in place of the Unity player: registers the scenes that Scenes builds (in place of the scene files),
// loads scene 0 or the one given, steps frames of 1/60 s and reads typed commands, one a line, until the input ends.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const float Frame = 1f / 60f;

	public static void Main(string[] args)
	{
		// The scene index comes from the first argument; with none, scene 0 is loaded.
		Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
		}
	}

	public static void Start(int scene)
	{
		Host.Register(Scenes.Menu, Scenes.Race, Scenes.BalanceTest);
		Host.Load(scene);
		Host.Step(Frame);
	}

	// `<object> <method> [argument]` is a click; `wait <seconds>`, `key <KeyCode>` and `show` are the player's other means.
	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		// The first object is remembered so a command that loads another scene can be told by the
		// list's first object changing.
		GameObject first = Host.Objects.Count > 0 ? Host.Objects[0] : null;
		switch (words[0])
		{
		case "wait":
			// Seconds are rounded to whole frames: "wait 0.1" is 6 frames of 1/60 s, and a time
			// under half a frame steps none.
			for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Frame); frames > 0; frames--)
			{
				Host.Step(Frame);
			}
			break;
		case "key":
			Host.Press(Enum.Parse<KeyCode>(words[1]));
			Host.Step(Frame);
			break;
		case "show":
			Show();
			break;
		default:
			Click(words);
			Host.Step(Frame);
			break;
		}
		// A scene that the command loaded shows its first frame (Start, Update) before the player can click in it.
		if (Host.Objects.Count > 0 && !ReferenceEquals(Host.Objects[0], first))
		{
			Host.Step(Frame);
		}
	}

	static void Click(string[] words)
	{
		foreach (GameObject go in Host.Objects)
		{
			if (go.activeInHierarchy && go.name == words[0])
			{
				foreach (MonoBehaviour behaviour in go.transform.GetComponentsInChildren<MonoBehaviour>())
				{
					MethodInfo method = behaviour.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance);
					ParameterInfo[] parameters = method?.GetParameters();
					// Only behaviours on the named object itself count, not its children's, and
					// the method must take exactly as many parameters as there are words after its
					// name.
					if (behaviour.gameObject == go && parameters != null && parameters.Length == words.Length - 2)
					{
						// Only one argument is passed, parsed with the invariant culture, so
						// decimals are written "1.5".
						object[] arguments = words.Length > 2 ? new[] { Convert.ChangeType(words[2], parameters[0].ParameterType, CultureInfo.InvariantCulture) } : null;
						method.Invoke(behaviour, arguments);
						return;
					}
				}
				Console.WriteLine(words[0] + " has no method " + string.Join(" ", words, 1, words.Length - 1));
				return;
			}
		}
		Console.WriteLine("No active object named " + words[0]);
	}

	static void Show()
	{
		foreach (GameObject go in Host.Objects)
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			Text text = go.GetComponent<Text>();
			Slider slider = go.GetComponent<Slider>();
			Button button = go.GetComponent<Button>();
			Image image = go.GetComponent<Image>();
			Renderer renderer = go.GetComponent<Renderer>();
			if (text != null)
			{
				Console.WriteLine(go.name + ": " + text.text);
			}
			if (slider != null)
			{
				Console.WriteLine(go.name + ": " + slider.value.ToString("0.#", CultureInfo.InvariantCulture) + " of " + slider.maxValue);
			}
			if (button != null)
			{
				Console.WriteLine(go.name + ": " + (button.interactable ? "interactable" : "not interactable"));
			}
			if (image != null)
			{
				Console.WriteLine(go.name + ": filled " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
			}
			if (renderer != null)
			{
				Transform root = go.transform;
				while (root.parent != null)
				{
					root = root.parent;
				}
				// The root's name is printed because objects of one name may sit under different
				// roots.
				Console.WriteLine(root.name + "/" + go.name + ": " + string.Join(", ", Array.ConvertAll(renderer.sharedMaterials, material => material?.name)));
			}
		}
	}
}
