// Stand-in for Unity's Transform: position and rotation in the world through the parent chain, and local to the parent
// (scale stays out of the world pose).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentTransform;

		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;

		public Quaternion localRotation = Quaternion.identity;

		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return this.parentTransform is null ? this.localPosition : this.parentTransform.position + this.parentTransform.rotation * this.localPosition; }
			set { this.localPosition = this.parentTransform is null ? value : Quaternion.Inverse(this.parentTransform.rotation) * (value - this.parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return this.parentTransform is null ? this.localRotation : this.parentTransform.rotation * this.localRotation; }
			set { this.localRotation = this.parentTransform is null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return this.localRotation.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return this.rotation * Vector3.forward; }
		}

		public Vector3 up
		{
			get { return this.rotation * Vector3.up; }
		}

		public Transform parent
		{
			get { return this.parentTransform; }
			set { this.SetParent(value); }
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int index)
		{
			return this.children[index];
		}

		// Keeps the world pose, as Unity does.
		public void SetParent(Transform newParent)
		{
			// Only position and rotation are carried over; localScale stays as it was, whereas
			// Unity also adjusts it to keep the world scale.
			Vector3 worldPosition = this.position;
			Quaternion worldRotation = this.rotation;
			this.parentTransform?.children.Remove(this);
			this.parentTransform = newParent;
			newParent?.children.Add(this);
			this.position = worldPosition;
			this.rotation = worldRotation;
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			this.rotation = Quaternion.LookRotation(target.position - this.position, worldUp);
		}
	}
}
