using UnityEngine;

/// <summary>
/// The player's health state, including being captured.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
	public bool mv_captured;

	// --------------------------------------------------------------------------------------------------------
	public void FreePlayer()
	{
		mv_captured = false;
		Debug.Log("Player freed.");
	}
}
