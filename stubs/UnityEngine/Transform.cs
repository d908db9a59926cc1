// Stand-in for the Unity engine's Transform: a position, a rotation and a parent with children.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position and rotation are plain fields, so unlike Unity, moving a parent never moves its
	/// children.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		Transform mv_parent;
		List<Transform> mv_children = new List<Transform>();

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Transform parent
		{
			get { return mv_parent; }
			set
			{
				if (mv_parent != null)
				{
					mv_parent.mv_children.Remove(this);
				}
				mv_parent = value;
				if (value != null)
				{
					value.mv_children.Add(this);
				}
			}
		}

		public int childCount
		{
			get { return mv_children.Count; }
		}

		public Transform GetChild(int index)
		{
			return mv_children[index];
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}
}
