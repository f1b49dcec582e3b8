/*
 * Each LateUpdate turns the object toward the main camera and scales it by its depth along the
 * camera's view, so it keeps a roughly steady on-screen size.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	private Camera cam;

	public float size = 1f;

	private void Start()
	{
		this.cam = Camera.main;
	}

	private void LateUpdate()
	{
		if (this.cam == null)
		{
			this.cam = Camera.main;
		}
		base.transform.LookAt(this.cam.transform, this.cam.transform.up);
		base.transform.localScale = Vector3.one * this.CalculateGizmoScale(base.transform.position) * this.size;
		base.transform.localRotation = Quaternion.Euler(base.transform.localRotation.eulerAngles);
	}

	private float CalculateGizmoScale(Vector3 pos)
	{
		float depth = Vector3.Dot(pos - this.cam.transform.position, this.cam.transform.forward);
		float width = this.cam.pixelWidth;
		float height = this.cam.pixelHeight;
		// Example: depth 10, a 1920×1080 view and a 60° fieldOfView give screenSize ≈ 2203 × 1.732
		// ≈ 3816, so scale ≈ 0.26. The 0.0001 floor keeps the scale positive behind the camera.
		float screenSize = Mathf.Sqrt(width * width + height * height) * Mathf.Tan(this.cam.fieldOfView * Mathf.Deg2Rad);
		return Mathf.Max(0.0001f, depth / screenSize * 100f);
	}
}
