// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines):
// Unity is not rebuilt; this keeps what the game's scripts call, with Unity's rules where the game relies on them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		internal Object Copy()
		{
			return (Object)this.MemberwiseClone();
		}

		// As in Unity, an object destroyed by a scene change compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Host.objects)
			{
				if (go.activeInHierarchy && go.GetComponent<T>() is T found)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Only a GameObject original is handled here. Unity also takes a component, clones its
		/// GameObject and returns the copy's matching component.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject clone = Host.Clone(original as GameObject, null);
			clone.name = clone.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Host.Wake(clone);
			return clone as T;
		}
	}
#pragma warning restore 660, 661

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public bool activeSelf { get; internal set; } = true;

		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			this.transform = this.AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return this.activeSelf && (this.transform.parent is null || this.transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			this.components.Add(component);
			if (!Host.building && component is MonoBehaviour && this.activeInHierarchy)
			{
				Host.Wake(this);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in this.components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		// Awake runs on the first activation, as in Unity.
		public void SetActive(bool value)
		{
			this.activeSelf = value;
			if (value && !Host.building && this.activeInHierarchy)
			{
				Host.Wake(this);
			}
		}

		public void BroadcastMessage(string methodName)
		{
			foreach (MonoBehaviour behaviour in this.transform.GetComponentsInChildren<MonoBehaviour>())
			{
				Host.Call(behaviour, methodName);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return this.gameObject.transform; }
		}

		public override string name
		{
			get { return this.gameObject.name; }
			set { this.gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return this.gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = this.GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		// The object itself first, then its children depth-first; active objects only.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(this.transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform node, List<T> found)
		{
			if (!node.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in node.gameObject.components)
			{
				if (component is T match)
				{
					found.Add(match);
				}
			}
			for (int i = 0; i < node.childCount; i++)
			{
				Collect(node.GetChild(i), found);
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;

		internal bool started;

		internal List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			this.routines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			routine.done = true;
		}
	}

	public sealed class Coroutine
	{
		readonly IEnumerator routine;

		internal bool done;

		float resumeTime;

		int frame;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		// `yield return 0` resumes in the next frame; WaitForSeconds once that much scaled time has passed.
		internal void Step()
		{
			if (!this.done && this.frame < Host.frame && Time.time >= this.resumeTime)
			{
				this.Advance();
			}
		}

		internal void Advance()
		{
			this.frame = Host.frame;
			this.done = !this.routine.MoveNext();
			// Any yielded value other than WaitForSeconds resumes on the next frame here. Unity
			// makes a yielded Coroutine wait until that coroutine finishes.
			WaitForSeconds wait = this.done ? null : this.routine.Current as WaitForSeconds;
			this.resumeTime = wait == null ? 0f : Time.time + wait.seconds;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public sealed class HideInInspector : Attribute
	{
	}

	public sealed class SerializeField : Attribute
	{
	}
}
