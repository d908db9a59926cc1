/*
 * Drives the alarm system of a built test level through its public calls and the level clock, then
 * checks the alarm flag, alarm boxes, sirens, spawned enemies, PA voices and save data. Each test
 * builds a fresh Level and advances time with Play, so every timing assert brackets a threshold
 * between two Play steps. Spawned enemies are found as active untagged objects whose names end in
 * (Clone), which is how the stub's Instantiate names its copies. The PA task checks add a fresh
 * behavior tree for each query and read its status after one short step.
 */
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Samples;
using UnityEngine;
using Xunit;

public class AlarmSystemTests
{
	/// <summary>
	/// Turns the level's PA tree off inside the Level constructor's setup callback, then runs the
	/// caller's configure step in the same callback.
	/// </summary>
	static Level Build(System.Action<Level> configure = null)
	{
		return new Level(l => { l.m_paTree.enabled = false; configure?.Invoke(l); });
	}

	/// <summary>
	/// True only when the first AudioSource on every siren object is playing, because GetComponent
	/// returns the first match in attach order.
	/// </summary>
	static bool Sirens(Level level)
	{
		return level.m_sirens.All(s => s.GetComponent<AudioSource>().isPlaying);
	}

	/// <summary>
	/// One box out of step with the wanted value is enough to make this false.
	/// </summary>
	static bool Boxes(Level level, bool on)
	{
		return level.m_alarmBoxes.All(b => b.GetComponent<AlarmBox>().mv_alarmOn == on);
	}

	[Fact]
	public void SightingRaisesTheAlarm()
	{
		Level level = Build();
		AlarmSystem alarm = level.m_alarmSystem;
		level.m_playerInventory.mv_wearingCostume = true;
		// Advancing 1 s first makes the sighting time 1.0, which the later assert reads back.
		level.Play(1.0f);
		int setOffs = level.m_savedSettings.mv_alarmSetOffs;
		// The alarm boxes switch on within this call but the sirens do not, and the 0.1 s step
		// below is what starts them; the sighting also clears the costume flag.
		alarm.SetOffAlarm(new Vector3(5, 0, 7));
		Assert.True(alarm.AlarmOn() && Boxes(level, true) && !Sirens(level));
		Assert.Equal(new Vector3(5, 0, 7), alarm.GetPlayerSightedPosition());
		Assert.Equal(1.0f, alarm.GetCurrentPlayerSightedTime(), 3);
		Assert.Equal(1, level.m_moralitySystem.mv_alarmSetOffCount);
		Assert.Equal(setOffs + 1, level.m_savedSettings.mv_alarmSetOffs);
		Assert.False(level.m_playerInventory.mv_wearingCostume);
		level.Play(0.1f);
		Assert.True(Sirens(level));
	}

	[Fact]
	public void AlarmWindsDownUnlessHeldOn()
	{
		Level level = Build();
		AlarmSystem alarm = level.m_alarmSystem;
		// A 2 s reset delay outlasts 1.5 s but not 2.5 s, and the DeadBodySeen made before
		// SetOffAlarm holds nothing on and is not counted, since mv_alarmSetOffDeadBodyCount reads
		// 1 only after the third block.
		level.Play(0.1f);
		alarm.DeadBodySeen();
		alarm.SetOffAlarm(Vector3.zero);
		alarm.ResetAlarmDelay(2);
		level.Play(1.5f);
		Assert.True(alarm.AlarmOn());
		level.Play(1.0f);
		Assert.True(!alarm.AlarmOn() && Boxes(level, false) && !Sirens(level));

		// PlayerLost while one enemy still sees the player keeps the alarm up 5.5 s later, and a
		// sighting count of 1 holds it through a 1 s delay; only PlayerLost with the count at 0
		// lets it fall within 5.5 s.
		alarm.SetOffAlarm(Vector3.zero);
		alarm.mv_canSeePlayerEnemyCount = 1;
		alarm.PlayerLost();
		alarm.mv_canSeePlayerEnemyCount = 0;
		level.Play(5.5f);
		Assert.True(alarm.AlarmOn());
		alarm.mv_canSeePlayerEnemyCount = 1;
		alarm.ResetAlarmDelay(1);
		level.Play(2.0f);
		alarm.mv_canSeePlayerEnemyCount = 0;
		level.Play(1.0f);
		Assert.True(alarm.AlarmOn());
		alarm.PlayerLost();
		level.Play(5.5f);
		Assert.False(alarm.AlarmOn());

		alarm.SetOffAlarm(Vector3.zero);
		// DeadBodySeen made after the set-off keeps the alarm on past its 1 s delay.
		alarm.DeadBodySeen();
		alarm.ResetAlarmDelay(1);
		level.Play(2.0f);
		Assert.True(alarm.AlarmOn());
		Assert.Equal(1, level.m_moralitySystem.mv_alarmSetOffDeadBodyCount);
		alarm.ResetAlarmNowFromScript();
		// Waits past the lockout after a scripted reset, which lies between 9.5 s and 10.5 s (see
		// AlarmCanBeDisabled); the fresh set-off then winds down, so the reset also cleared the
		// dead-body flag.
		level.Play(11.0f);
		alarm.SetOffAlarm(Vector3.zero);
		alarm.ResetAlarmDelay(1);
		level.Play(2.0f);
		Assert.False(alarm.AlarmOn());
	}

	/// <summary>
	/// Destroy removes objects from the scene and only active ones are returned, so destroyed
	/// enemies drop out; objects not made by Instantiate, such as the Replay template below, fail
	/// the (Clone) test.
	/// </summary>
	static GameObject[] Spawned()
	{
		return GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name.EndsWith("(Clone)")).ToArray();
	}

	[Fact]
	public void AlarmEnemiesSpawnInTheRing()
	{
		Level level = Build(l =>
		{
			l.m_difficultyManager.mv_currentDifficultyLevel = eDifficultyLevels.Hard;
			l.m_alarmSystem.m_numEnemiesToSpawnHard = 1;
			l.m_alarmSystem.m_numEnemiesToSpawnHardLaterState = 3;
			l.m_alarmSystem.m_maxEnemiesToSpawn = 3;
			l.m_alarmSystem.m_timeToKeepSpawnedEnemyAlive = 40;
		});
		AlarmSystem alarm = level.m_alarmSystem;
		level.Play(1.0f);
		alarm.SetOffAlarm(Vector3.zero);
		BTEnemyCore first = Spawned().Single().GetComponent<BTEnemyCore>();
		Assert.Equal(new Vector3(30, 0, 0), first.transform.position);
		// 41 is the set-off time 1.0 plus m_timeToKeepSpawnedEnemyAlive 40.
		Assert.Equal(41.0f, first.mv_optimizationsOffUntil, 3);
		Assert.True(first.mv_deleteWhenOutOfRange && first.mv_alwaysReactToAlarm);

		first.mv_dead = true;
		// With the first enemy dead and the PA middle state true, the later-state count of 3
		// applies: three new enemies at x 30, 50 and 70 follow the dead one at 30, so spawn points
		// step 20 apart along x.
		level.m_moralitySystem.mv_PAdialogMiddleState = eLogicState.True;
		alarm.SetOffAlarm(Vector3.zero);
		Assert.Equal(new float[] { 30, 30, 50, 70 }, Spawned().Select(g => g.transform.position.x));
		// Adds no enemy, since three living spawned enemies already meet m_maxEnemiesToSpawn; the
		// dead one was not counted in the step before.
		alarm.SetOffAlarm(Vector3.zero);
		Assert.Equal(4, Spawned().Length);

		// Freeing one slot and setting a replay enemy makes the next set-off clone that object
		// instead, so the new enemy is named Replay(Clone).
		Spawned()[3].GetComponent<BTEnemyCore>().DestroyNPC();
		GameObject replay = new GameObject("Replay");
		replay.AddComponent<BTEnemyCore>();
		level.m_replayManager.m_currentAlarmEnemy = replay;
		alarm.SetOffAlarm(Vector3.zero);
		Assert.Equal("Replay(Clone)", Spawned()[3].name);

		// Only the living spawned enemies go, and the dead first one stays in the scene.
		alarm.DeleteSpawnedEnemies();
		Assert.Equal(new[] { first.gameObject }, Spawned());

		// With the player at its initial place or at x -10 the best point is (30,0,0), and at x
		// 200 the call returns Vector3.zero.
		Assert.Equal(new Vector3(30, 0, 0), alarm.GetBestSpawnEnemyLocation());
		level.m_player.transform.position = new Vector3(-10, 0, 0);
		Assert.Equal(new Vector3(30, 0, 0), alarm.GetBestSpawnEnemyLocation());
		level.m_player.transform.position = new Vector3(200, 0, 0);
		Assert.Equal(Vector3.zero, alarm.GetBestSpawnEnemyLocation());
	}

	[Fact]
	public void AlarmCanBeDisabled()
	{
		// 0.1 minutes gives a 6 s extended disable, started at t = 1 below, so it ends between the
		// checks at 6.5 s and 7.5 s.
		Level level = Build(l => l.m_alarmSystem.m_extendedDisableMinutes = 0.1f);
		AlarmSystem alarm = level.m_alarmSystem;
		AlarmBox box = level.m_alarmBoxes[0].GetComponent<AlarmBox>();
		level.Play(1.0f);
		alarm.SetOffAlarm(new Vector3(2, 0, 0));
		alarm.ExtendedDisable();
		Assert.True(box.mv_alarmSuspended);
		level.Play(5.5f);
		// Ignored while disabled: the sighted position stays (2,0,0) and the set-off count stays
		// 1.
		alarm.SetOffAlarm(Vector3.zero);
		Assert.Equal(new Vector3(2, 0, 0), alarm.GetPlayerSightedPosition());
		Assert.Equal(1, level.m_moralitySystem.mv_alarmSetOffCount);
		level.Play(1.0f);
		// Once the 6 s have passed the alarm is off and the box is no longer suspended, and
		// set-offs work again.
		Assert.False(alarm.AlarmOn() || box.mv_alarmSuspended);
		alarm.SetOffAlarm(Vector3.zero);
		Assert.True(alarm.AlarmOn());

		alarm.ResetAlarmNowFromScript();
		Assert.False(alarm.AlarmOn());
		Assert.Equal(level.m_clock.time, alarm.AlarmLastResetTime());
		// A set-off 9.5 s after ResetAlarmNowFromScript is ignored and one at 10.5 s takes effect,
		// so the lockout after a scripted reset ends between those times.
		level.Play(9.5f);
		alarm.SetOffAlarm(Vector3.zero);
		Assert.False(alarm.AlarmOn());
		level.Play(1.0f);
		alarm.SetOffAlarm(Vector3.zero);
		Assert.True(alarm.AlarmOn());
	}

	[Fact]
	public void PASpeaksThroughTheSirens()
	{
		Level level = Build();
		AlarmSystem alarm = level.m_alarmSystem;
		// Index 1 takes the second AudioSource on each siren, the one the PA voice plays on, while
		// Sirens checks index 0.
		AudioSource[] voices = level.m_sirens.Select(s => s.GetComponents<AudioSource>()[1]).ToArray();
		level.Play(0.1f);
		AudioClip clip = Level.Clip("PA_Test", 3);
		alarm.PlayPAVoice(clip, null);
		Assert.True(voices.All(v => v.isPlaying && v.clip == clip));
		Assert.Equal("PA_Test", level.m_hudManager.mv_subtitleText);
		// The subtitle outlasts the 3 s clip: it is still shown at 4.8 s and cleared by 5.2 s,
		// matching the 5 s subtitle in the task tests.
		level.Play(4.8f);
		Assert.Equal("PA_Test", level.m_hudManager.mv_subtitleText);
		level.Play(0.4f);
		Assert.Equal("", level.m_hudManager.mv_subtitleText);
		// A null clip stops the voices but leaves the last clip assigned.
		alarm.PlayPAVoice(null, null);
		Assert.True(voices.All(v => !v.isPlaying && v.clip == clip));
		alarm.PlayPAVoice(clip, null);
		alarm.StopPAVoice();
		Assert.True(voices.All(v => !v.isPlaying));

		// A conversation pauses PA dialog and lowers the voices. Ending it restores full volume at
		// once, but the pause lasts m_PADialogPauseTimeAfterVO longer, checked 0.5 s either side.
		alarm.ConversationStartHandlePADialog();
		Assert.True(alarm.PADialogPaused() && voices.All(v => v.volume == alarm.m_lowerSirenVoiceVolume));
		alarm.ConversationEndHandlePADialog();
		Assert.True(voices.All(v => v.volume == alarm.m_fullSirenVoiceVolume));
		level.Play(alarm.m_PADialogPauseTimeAfterVO - 0.5f);
		Assert.True(alarm.PADialogPaused());
		level.Play(1.0f);
		Assert.False(alarm.PADialogPaused());
	}

	[Fact]
	public void SaveRestoresTheAlarm()
	{
		Level level = Build(l =>
		{
			l.m_difficultyManager.mv_currentDifficultyLevel = eDifficultyLevels.Hard;
			l.m_alarmSystem.m_extendedDisableMinutes = 0.1f;
		});
		AlarmSystem alarm = level.m_alarmSystem;
		// The off snapshot is taken 0.1 s in with nothing set, and the on snapshot holds the
		// sighting at (4,0,2) and time 0.1, the dead body, a 3 s reset delay, a 6 s extended
		// disable and two enemies in sight.
		level.Play(0.1f);
		string off = alarm.GetSaveData<string>();
		alarm.SetOffAlarm(new Vector3(4, 0, 2));
		// Hard difficulty spawns two enemies here, kept to check at the end that they were
		// destroyed.
		GameObject[] saved = Spawned();
		alarm.DeadBodySeen();
		alarm.ResetAlarmDelay(3);
		alarm.ExtendedDisable();
		alarm.mv_canSeePlayerEnemyCount = 2;
		string on = alarm.GetSaveData<string>();
		level.Play(0.5f);

		alarm.RestoreFromSave(off);
		Assert.False(alarm.AlarmOn() || alarm.mv_deadBodyFound || alarm.mv_canSeePlayerEnemyCount > 0);
		alarm.SetOffAlarm(Vector3.zero);
		Assert.True(alarm.AlarmOn());
		alarm.ResetAlarmNowFromScript();
		alarm.RestoreFromSave(on);
		// SetOffAlarm is ignored under the restored extended disable, so the sighting read back is
		// the saved one.
		alarm.SetOffAlarm(Vector3.zero);
		Assert.Equal(new Vector3(4, 0, 2), alarm.GetPlayerSightedPosition());
		Assert.Equal(0.1f, alarm.GetCurrentPlayerSightedTime(), 3);
		Assert.True(alarm.mv_deadBodyFound && alarm.mv_canSeePlayerEnemyCount == 2);
		alarm.mv_deadBodyFound = false;
		alarm.mv_canSeePlayerEnemyCount = 0;
		// With the restored 3 s delay the alarm is still on 2.5 s after the restore and off after
		// 3.5 s.
		level.Play(2.5f);
		Assert.True(alarm.AlarmOn());
		level.Play(1.0f);
		Assert.False(alarm.AlarmOn());
		// At 7.1 s the restored disable has run out, and SetOffAlarm works although only 6.5 s
		// have passed since ResetAlarmNowFromScript, so that reset lockout does not apply after
		// the restore.
		level.Play(3.0f);
		alarm.SetOffAlarm(Vector3.zero);
		Assert.True(alarm.AlarmOn());
		// The saved enemies compare equal to null once destroyed, yet two spawned enemies remain
		// in the scene.
		alarm.DeleteSpawnedEnemies();
		Assert.True(saved.Length == 2 && saved.All(g => g == null));
		Assert.Equal(2, Spawned().Length);

		using (LogCapture log = new LogCapture())
		{
			// Data of another type is logged as an error and leaves the sighted position at zero.
			alarm.RestoreFromSave("<Other/>");
			Assert.Contains("cannot cast to AlarmSystemSaveData", log.Text);
		}
		Assert.Equal(Vector3.zero, alarm.GetPlayerSightedPosition());
	}

	/// <summary>
	/// Each call adds another BehaviorTree to the central systems, so earlier query trees keep
	/// running alongside, and only the new tree's status after one 0.1 s step is returned.
	/// </summary>
	static TaskStatus IsAlarmOn(Level level, bool deadBody)
	{
		BehaviorTree tree = level.m_centralSystems.AddComponent<BehaviorTree>();
		tree.m_task = new PAVIsAlarmOn { m_isDeadBodyAlarm = deadBody };
		level.Play(0.1f);
		return tree.ExecutionStatus;
	}

	[Fact]
	public void PAVIsAlarmOnFollowsTheAlarm()
	{
		Level level = Build();
		AlarmSystem alarm = level.m_alarmSystem;
		Assert.Equal(TaskStatus.Failure, IsAlarmOn(level, false));
		alarm.SetOffAlarm(Vector3.zero);
		Assert.Equal(TaskStatus.Success, IsAlarmOn(level, false));
		// The dead-body variant succeeds only while the alarm is on with a dead body seen, and
		// after a scripted reset and its lockout a fresh set-off no longer carries that flag.
		Assert.Equal(TaskStatus.Failure, IsAlarmOn(level, true));
		alarm.DeadBodySeen();
		Assert.Equal(TaskStatus.Success, IsAlarmOn(level, true));
		alarm.ResetAlarmNowFromScript();
		Assert.Equal(TaskStatus.Failure, IsAlarmOn(level, true));
		level.Play(11.0f);
		alarm.SetOffAlarm(Vector3.zero);
		Assert.Equal(TaskStatus.Failure, IsAlarmOn(level, true));
	}
}
