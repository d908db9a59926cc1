/*
 * Tracks the body the player carries. PickupBody links the body and sets its flag;
 * RemoveCarriedBody unlinks it and returns it.
 */
using UnityEngine;

/// <summary>
/// The player's movement, including carrying a body.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
	public BTEnemyCore mv_carriedBody;

	// --------------------------------------------------------------------------------------------------------
	public bool CarryingBody()
	{
		return (mv_carriedBody != null);
	}

	// --------------------------------------------------------------------------------------------------------
	public void PickupBody(BTEnemyCore body)
	{
		// body must not be null, because the next line sets its flag. A second pickup replaces the
		// first without clearing the earlier body's flag.
		mv_carriedBody = body;
		mv_carriedBody.mv_carriedByPlayer = true;
	}

	// --------------------------------------------------------------------------------------------------------
	public BTEnemyCore RemoveCarriedBody()
	{
		BTEnemyCore carriedBody = mv_carriedBody;
		// The body's own mv_carriedByPlayer stays true until BTEnemyCore.PlayerDrop clears it.
		// Returns null when nothing is carried.
		mv_carriedBody = null;
		return carriedBody;
	}
}
