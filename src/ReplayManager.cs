using UnityEngine;

public class ReplayManager : MonoBehaviour
{
	// The alarm enemy prefab of the current replay; null when the replay has none.
	public GameObject m_currentAlarmEnemy;

	// --------------------------------------------------------------------------------------------------------
	public GameObject GetCurrentAlarmEnemy()
	{
		return(m_currentAlarmEnemy);
	}
}
