/*
 * Keeps achievement counts. Alarm set-offs are counted in SavedSettings, which Awake finds on the
 * object tagged GameController. Completed achievements are passed on to SavedSettings by index.
 */
using UnityEngine;

/// <summary>
/// Counts achievement stats and hands completed achievements to SavedSettings, which awards them.
/// </summary>
public class PPAchievementsManager : MonoBehaviour
{
	public int mv_npcFreedFromCageCount;

	private SavedSettings m_savedSettings;

	// --------------------------------------------------------------------------------------------------------
	void Awake()
	{
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
		// GameController must be awake first; otherwise the tag lookup gives null and this line
		// throws.
		m_savedSettings = gameController.GetComponent<SavedSettings>();
	}

	// --------------------------------------------------------------------------------------------------------
	public void RecordAlarmSetOff()
	{
		m_savedSettings.mv_alarmSetOffs++;
	}

	// --------------------------------------------------------------------------------------------------------
	public void RecordNPCFreedFromCage()
	{
		// Only counts; awarding the achievement needs a separate AchievementTypeCompleted call.
		mv_npcFreedFromCageCount++;
	}

	// --------------------------------------------------------------------------------------------------------
	public void AchievementTypeCompleted(eAchievementStats stat)
	{
		// The enum's value is the index, so ScooterFreedFromCage passes 0.
		m_savedSettings.AwardAchievement((int)stat);
	}
}
