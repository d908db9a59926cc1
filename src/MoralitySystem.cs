/*
 * Stores the two preachers' moralities and two alarm counters as public fields. With the two
 * declared morality values, exactly one of the three checks holds: both light, both dark or mixed.
 */
using UnityEngine;

/// <summary>
/// Holds the two preachers' moralities and the alarm counts that feed the ending.
/// </summary>
public class MoralitySystem : MonoBehaviour
{
	/// <summary>
	/// Static and writable, so it is shared by all instances and any code may change it.
	/// </summary>
	public static int staticEndingChapterTitleCount = 4;

	public ePreacherMorality mv_moralityIsaac;
	public ePreacherMorality mv_moralityRebecca;
	public eLogicState mv_PAdialogMiddleState;

	public int mv_alarmSetOffCount;
	public int mv_alarmSetOffDeadBodyCount;

	// --------------------------------------------------------------------------------------------------------
	public bool BothPreachersLight()
	{
		return (mv_moralityIsaac == ePreacherMorality.Light && mv_moralityRebecca == ePreacherMorality.Light);
	}

	// --------------------------------------------------------------------------------------------------------
	public bool BothPreachersDark()
	{
		return (mv_moralityIsaac == ePreacherMorality.Dark && mv_moralityRebecca == ePreacherMorality.Dark);
	}

	// --------------------------------------------------------------------------------------------------------
	public bool PreachersMixed()
	{
		// Mixed whenever the two values differ, for example Isaac Light and Rebecca Dark.
		return (mv_moralityIsaac != mv_moralityRebecca);
	}

	// --------------------------------------------------------------------------------------------------------
	public void RecordAlarmSetOff()
	{
		// Counts only here. PPAchievementsManager.RecordAlarmSetOff keeps its own count in
		// SavedSettings, so a caller that wants both counts must call both methods.
		mv_alarmSetOffCount++;
	}

	// --------------------------------------------------------------------------------------------------------
	public void RecordAlarmSetOffDeadBody()
	{
		mv_alarmSetOffDeadBodyCount++;
	}
}
