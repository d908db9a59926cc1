using UnityEngine;

public static class MyGizmoHelper
{
	private static float m_arrowHeadLength = 0.25f;

	// --------------------------------------------------------------------------------------------------------
	// A line with two short head lines at 'to', spread to either side of the line.
	public static void DrawLineArrow(Vector3 from, Vector3 to)
	{
		Gizmos.DrawLine(from, to);

		Vector3 direction = (to - from).normalized;

		Vector3 side = Vector3.Cross(direction, Vector3.up);

		if(side.sqrMagnitude < 1e-6f)
		{
			side = Vector3.Cross(direction, Vector3.right);
		}

		side = side.normalized;

		Vector3 back = to - direction * m_arrowHeadLength;
		Gizmos.DrawLine(to, back + side * (m_arrowHeadLength * 0.5f));
		Gizmos.DrawLine(to, back - side * (m_arrowHeadLength * 0.5f));
	}
}
