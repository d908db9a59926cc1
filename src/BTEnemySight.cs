using UnityEngine;

/// <summary>
/// What an NPC makes of the player it sees.
/// </summary>
public class BTEnemySight : MonoBehaviour
{
	public bool mv_hostile;

	// --------------------------------------------------------------------------------------------------------
	public void MakeHostile()
	{
		mv_hostile = true;
		Debug.Log(gameObject.name + " is now hostile.");
	}
}
