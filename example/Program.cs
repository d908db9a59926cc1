using UnityEngine;

/// <summary>
/// Plays the level for a short while and makes the calls that a guard and the player would. What
/// the scripts log is the output; lines that start with "==" are this example's own.
/// </summary>
public static class Program
{
	public static int Main()
	{
		Level level = new Level();
		Say("Level built; the PA voice starts");
		level.Play(8.0f);

		Say("A guard sights the player at (5, 0, 5)");
		level.m_alarmSystem.SetOffAlarm(new Vector3(5, 0, 5));
		level.Play(1.0f);
		Say("Alarm on: " + level.m_alarmSystem.AlarmOn());

		Say("The guard loses the player; the alarm resets after " + level.m_alarmSystem.m_resetAlarmDelay + " s");
		level.m_alarmSystem.PlayerLost();
		level.Play(6.0f);
		Say("Alarm on: " + level.m_alarmSystem.AlarmOn());

		ePlayerInteractTypeUse use;
		ePlayerInteractTypeNonLethal nonLethal;
		ePlayerInteractTypeThird third;
		ePlayerInteractTypeLethal lethal;
		level.m_radio.GetUseType(out use, out nonLethal, out third, out lethal);
		Say("The player uses the radio (" + use + "); it plays for " + level.m_radio.m_radioPlaytime + " s");
		level.m_radio.UseObject();
		level.Play(6.0f);

		level.m_cage.GetUseType(out use, out nonLethal, out third, out lethal);
		Say("The player uses the cage (" + use + ", " + nonLethal + "); the lid turns over " + level.m_cage.m_lidRotationTime + " s after " + level.m_cage.m_delayBeforeRotation + " s");
		level.m_cage.UseObject();
		for (int step = 0; step < 4; step++)
		{
			level.Play(0.5f);
			Say("Lid up: " + level.m_cageLid.transform.up);
		}
		return 0;
	}

	static void Say(string line)
	{
		Debug.Log("== " + line);
	}
}
