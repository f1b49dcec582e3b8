// Stand-in for Unity's rendering and sound components: plain, no picture is drawn and no sound or animation plays.

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int pixelWidth = 1280;

		public int pixelHeight = 720;

		public float fieldOfView = 60f;

		// The first enabled camera on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.objects)
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled && go.activeInHierarchy)
					{
						return camera;
					}
				}
				return null;
			}
		}
	}

	public class Renderer : Component
	{
		Material[] materials = new Material[1];

		// As in Unity, the getter hands out a copy.
		public Material[] sharedMaterials
		{
			get { return (Material[])this.materials.Clone(); }
			set { this.materials = (Material[])value.Clone(); }
		}
	}

	public class Material : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
		}
	}

	public class Animator : Behaviour
	{
		public void SetInteger(string name, int value)
		{
		}

		public void SetFloat(string name, float value)
		{
		}

		public void SetTrigger(string name)
		{
		}
	}
}
