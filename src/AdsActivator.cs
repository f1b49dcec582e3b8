/*
 * On Awake, activates every non-null GameObject listed in ads.
 */
using UnityEngine;

public class AdsActivator : MonoBehaviour
{
	public bool destroy;

	public GameObject[] ads;

	private void Awake()
	{
		for (int i = 0; i < this.ads.Length; i++)
		{
			if (ads[i] != null)
			{
				ads[i].SetActive(true);
			}
		}
	}
}
