// Stand-in for the Unity player (its frame loop, scenes, time, input and PlayerPrefs). Host is the host's part:
// example/ and the tests register the scene builders (in place of the scene files), load a scene, step frames and press keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();

		internal static readonly List<Action> scenes = new List<Action>();

		internal static int current = -1;

		internal static int pending = -1;

		internal static int frame;

		internal static bool building;

		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The GameObjects of the loaded scene, in the order they were made.
		public static IReadOnlyList<GameObject> Objects
		{
			get { return objects; }
		}

		// The scene builders, in build order.
		public static void Register(params Action[] builders)
		{
			scenes.Clear();
			scenes.AddRange(builders);
		}

		// Unloads the current scene (OnDestroy) and builds scene `index`; Awake follows once the whole scene is built.
		public static void Load(int index)
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components)
				{
					if (component is MonoBehaviour behaviour && behaviour.awoken)
					{
						Call(behaviour, "OnDestroy");
					}
				}
			}
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				go.components.ForEach(component => component.destroyed = true);
			}
			objects.Clear();
			pending = -1;
			current = index;
			building = true;
			scenes[index]();
			building = false;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent is null)
				{
					Wake(go);
				}
			}
		}

		public static void Press(KeyCode key)
		{
			pressed.Add(key);
		}

		// One frame: Start, Update, coroutines, LateUpdate; then a scene load asked for during the frame.
		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			down = pressed;
			pressed = new HashSet<KeyCode>();
			foreach (MonoBehaviour behaviour in Live(false))
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Live(false))
			{
				if (behaviour.started)
				{
					Call(behaviour, "Update");
				}
			}
			foreach (MonoBehaviour behaviour in Live(true))
			{
				foreach (Coroutine routine in behaviour.routines.ToArray())
				{
					routine.Step();
				}
				behaviour.routines.RemoveAll(routine => routine.done);
			}
			foreach (MonoBehaviour behaviour in Live(false))
			{
				if (behaviour.started)
				{
					Call(behaviour, "LateUpdate");
				}
			}
			if (pending >= 0)
			{
				Load(pending);
			}
		}

		// Behaviours of active objects, enabled ones only unless for coroutines, which run on while a component is disabled.
		static IEnumerable<MonoBehaviour> Live(bool evenDisabled)
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components.ToArray())
				{
					if (component is MonoBehaviour behaviour && behaviour.awoken && !behaviour.destroyed && go.activeInHierarchy && (evenDisabled || behaviour.enabled))
					{
						yield return behaviour;
					}
				}
			}
		}

		internal static void Wake(GameObject go)
		{
			foreach (MonoBehaviour behaviour in go.transform.GetComponentsInChildren<MonoBehaviour>())
			{
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					Call(behaviour, "Awake");
				}
			}
		}

		// Calls a message method, public or private, as Unity does; an exception is logged and play goes on.
		internal static void Call(MonoBehaviour behaviour, string name)
		{
			Type type = behaviour.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[(type, name)] = method;
			}
			try
			{
				method?.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.activeSelf = original.activeSelf;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component clone = (Component)component.Copy();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour)
				{
					behaviour.awoken = behaviour.started = false;
					behaviour.routines = new List<Coroutine>();
				}
				copy.components.Add(clone);
			}
			for (int i = 0; i < original.transform.childCount; i++)
			{
				Clone(original.transform.GetChild(i).gameObject, copy.transform);
			}
			return copy;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode
	{
		S
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Host.down.Contains(key);
		}
	}

	public static class Application
	{
		public static void LoadLevel(int index)
		{
			SceneManager.LoadScene(index);
		}
	}

	// Kept in PlayerPrefs.txt in the working folder, so that progress lasts from one run to the next.
	public static class PlayerPrefs
	{
		static readonly string path = Path.GetFullPath("PlayerPrefs.txt");

		static readonly Dictionary<string, object> values = Read();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out object value) && value is int stored ? stored : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return values.TryGetValue(key, out object value) && value is float stored ? stored : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			Write();
		}

		public static void SetFloat(string key, float value)
		{
			values[key] = value;
			Write();
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
			Write();
		}

		static Dictionary<string, object> Read()
		{
			Dictionary<string, object> read = new Dictionary<string, object>();
			foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
			{
				string[] parts = line.Split('\t');
				read[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
			}
			return read;
		}

		static void Write()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
			{
				lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "float") + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(path, lines);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static int sceneCountInBuildSettings
		{
			get { return Host.scenes.Count; }
		}

		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Host.current };
		}

		// As in Unity, the current scene is unloaded at the end of the frame and scene `sceneBuildIndex` built.
		public static void LoadScene(int sceneBuildIndex)
		{
			Host.pending = sceneBuildIndex;
		}
	}
}
