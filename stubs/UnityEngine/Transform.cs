// Stand-in for the Unity engine's Transform (not the real engine): the object tree with local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.ToWorld(localPosition); }
			set { localPosition = ReferenceEquals(parentTransform, null) ? value : parentTransform.ToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		// Setting the parent keeps the local values, as SetParent does here.
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// Rotates by the angles (degrees) about the object's own axes.
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		// Moves this object under the new parent (null: a scene root), keeping its local values.
		public void SetParent(Transform newParent)
		{
			if (ReferenceEquals(newParent, parentTransform)) return;
			GameObject go = gameObject;
			bool was = go.activeInHierarchy;
			if (ReferenceEquals(parentTransform, null)) Engine.roots.Remove(go);
			else parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (ReferenceEquals(newParent, null)) Engine.roots.Add(go);
			else newParent.children.Add(this);
			bool now = go.activeInHierarchy;
			if (now && !was) Engine.Activate(go);
			else if (was && !now) Engine.Deactivate(go);
		}

		// Moves this object first among its siblings (drawn first, under the others).
		public void SetAsFirstSibling()
		{
			List<Transform> siblings = ReferenceEquals(parentTransform, null) ? null : parentTransform.children;
			if (siblings == null) return;
			siblings.Remove(this);
			siblings.Insert(0, this);
		}

		private Vector3 ToWorld(Vector3 point)
		{
			Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
			Vector3 inParent = localPosition + localRotation * scaled;
			return ReferenceEquals(parentTransform, null) ? inParent : parentTransform.ToWorld(inParent);
		}

		private Vector3 ToLocal(Vector3 world)
		{
			Vector3 inParent = ReferenceEquals(parentTransform, null) ? world : parentTransform.ToLocal(world);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
	}
}
