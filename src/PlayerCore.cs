using UnityEngine;

/// <summary>
/// The player's core actions, such as talking to an NPC.
/// </summary>
public class PlayerCore : MonoBehaviour
{
	public BTEnemyCore mv_talkingTo;

	// --------------------------------------------------------------------------------------------------------
	public void TalkToEnemy(BTEnemyCore enemy)
	{
		mv_talkingTo = enemy;
		Debug.Log("Player talks to " + enemy.gameObject.name + ".");
	}
}
