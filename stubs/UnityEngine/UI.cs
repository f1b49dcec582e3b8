// Stand-in for Unity's UI (UnityEngine.UI): components that hold what they show; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";

		public Color color = Color.white;
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;

		public float fillAmount = 1f;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Slider : MonoBehaviour
	{
		float current;

		public float maxValue = 1f;

		// Kept within 0..maxValue, as Unity's Slider does.
		public float value
		{
			get { return this.current; }
			set { this.current = System.Math.Clamp(value, 0f, this.maxValue); }
		}
	}
}
