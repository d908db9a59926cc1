using UnityEngine;

/// <summary>
/// The player's chosen inventory sets, costume and map.
/// </summary>
public class PlayerInventory : MonoBehaviour
{
	public string[] m_playerChosenInventorySets;

	public bool mv_wearingCostume;
	public bool mv_hasIsaacRebeccaMap;

	// --------------------------------------------------------------------------------------------------------
	public void PlayerSeenCheckCostume()
	{
		// A costume does not survive the player being seen.
		if (mv_wearingCostume)
		{
			mv_wearingCostume = false;
			Debug.Log("Player seen: costume blown.");
		}
	}

	// --------------------------------------------------------------------------------------------------------
	public void GiveIsaacRebeccaMap()
	{
		mv_hasIsaacRebeccaMap = true;
		Debug.Log("Player given the Isaac and Rebecca map.");
	}
}
