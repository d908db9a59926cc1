/*
 * Spawns objects by cloning a prefab with Instantiate at the given position and rotation and
 * returning the clone.
 */
using UnityEngine;

public class PPObjectManager : MonoBehaviour
{
	// --------------------------------------------------------------------------------------------------------
	public GameObject SpawnGameObject(GameObject prefab, Vector3 position, Quaternion rotation, bool flag, int id)
	{
		return(Instantiate(prefab, position, rotation));
	}
}
