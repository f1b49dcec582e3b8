/*
 * Turns the object's local yaw by 180° in one of two ways. FixModelRotation does it instantly one
 * frame later. StartFixing turns smoothly over time seconds and then sets all local angles to
 * zero.
 */
using System.Collections;
using UnityEngine;

public class RotateAnimationFix : MonoBehaviour
{
	public float time = 0.5f;

	public void StartFixing()
	{
		base.StartCoroutine(this.Fix());
	}

	public void FixModelRotation()
	{
		base.StartCoroutine(this.NextFrameFix());
	}

	private IEnumerator NextFrameFix()
	{
		yield return 0;
		base.transform.localEulerAngles += Vector3.up * 180f;
	}

	private IEnumerator Fix()
	{
		float t = Time.time + this.time;
		Vector3 originalRotation = base.transform.localEulerAngles;
		while (Time.time <= t)
		{
			// delta is the fraction of time elapsed; with time 0.5, at 0.25 s in it is 0.5.
			float delta = (Time.time - t + this.time) / this.time;
			base.transform.localEulerAngles = Vector3.Lerp(originalRotation, originalRotation - Vector3.up * 180f, delta);
			yield return 0;
		}
        base.transform.localEulerAngles = Vector3.zero;
	}
}
