using UnityEngine;
using UnityEngine.UI;

// Shows a skill level out of 10 on the Image beside it.
public class Bar : MonoBehaviour
{
	public int Fill
	{
		set
		{
			// Level 10 fills the bar completely; level 2 gives 0.2.
			base.GetComponent<Image>().fillAmount = value / 10f;
		}
	}
}
