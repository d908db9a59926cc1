/*
 * A serializable copy of a Vector3's three components, turned back into a Vector3 by
 * CreateVector3.
 */
using UnityEngine;

[System.Serializable]
public class Float3
{
	public float x;
	public float y;
	public float z;

	/// <summary>
	/// Leaves all three components at 0.
	/// </summary>
	public Float3()
	{
	}

	public Float3(Vector3 vector)
	{
		x = vector.x;
		y = vector.y;
		z = vector.z;
	}

	public Vector3 CreateVector3()
	{
		return(new Vector3(x, y, z));
	}
}
