/*
 * Drives the cage and the radio through Level.Play, which advances time. Their state is read back
 * from lid orientation, captured flags, log lines and the uses that GetUseType offers. Uses
 * flattens the four out values into one space-separated string, so a whole use set is compared at
 * once. The cage tests cover lid timing, the uses offered in each state, stashing and handing out
 * bodies, freeing captives, and save and restore; the radio test covers its playtime.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UsableObjectTests
{
	/// <summary>
	/// The order is use, non-lethal, third, lethal, and 'none' in a slot means nothing is offered
	/// there.
	/// </summary>
	static string Uses(UsableObject obj)
	{
		ePlayerInteractTypeUse use;
		ePlayerInteractTypeNonLethal nonLethal;
		ePlayerInteractTypeThird third;
		ePlayerInteractTypeLethal lethal;
		obj.GetUseType(out use, out nonLethal, out third, out lethal);
		return use + " " + nonLethal + " " + third + " " + lethal;
	}

	[Fact]
	public void CageLidTurnsOverTheClockAndBack()
	{
		// With a 0.3 s delay and a 0.8 s turn, the lid takes 1.1 s after use to open 60 degrees.
		Level l = new Level(c => { c.m_cage.m_lidRotationDegrees = 60; c.m_cage.m_lidRotationTime = 0.8f; c.m_cage.m_delayBeforeRotation = 0.3f; });
		Collider player = l.m_player.GetComponent<Collider>(), lid = l.m_cageLid.GetComponent<Collider>();
		using (LogCapture log = new LogCapture())
		{
			l.Play(0.1f);
			Assert.True(l.m_cage.UseObject());
			Assert.Contains("plays CageUnlock", log.Text);
			// From the moment of use, the player ignores collision with the lid while it moves.
			Assert.True(Physics.GetIgnoreCollision(player, lid));
			Assert.Equal(1, l.m_cage.m_scriptToTrigger.mv_timesSetOff);
			l.Play(0.2f);
			// A second use 0.2 s in, still during the delay, neither moves the lid nor plays
			// CageOpen.
			l.m_cage.UseObject();
			Assert.True(l.m_cageLid.transform.up == Vector3.up);
			Assert.DoesNotContain("CageOpen", log.Text);
			l.Play(0.5f);
			// At 0.7 s after use the lid is 0.4 s into its 0.8 s turn, so it is only part way and
			// up.y lies between 0.6 and 0.9.
			Assert.InRange(l.m_cageLid.transform.up.y, 0.6f, 0.9f);
			l.Play(0.6f);
			// At 1.3 s the turn is done and up is (0, cos 60, sin 60) = (0, 0.5, 0.866). Collision
			// is back, and CageOpen played exactly once because one split gives two parts.
			Assert.Equal(0.5, l.m_cageLid.transform.up.y, 4);
			Assert.Equal(0.866, l.m_cageLid.transform.up.z, 3);
			Assert.False(Physics.GetIgnoreCollision(player, lid));
			Assert.Equal(2, log.Text.Split("plays CageOpen").Length);
			// Using the open cage closes it, plays CageClose and ignores collision again; 0.9 s
			// later the lid is upright.
			l.m_cage.UseObject();
			Assert.Contains("plays CageClose", log.Text);
			Assert.True(Physics.GetIgnoreCollision(player, lid));
			l.Play(0.9f);
			Assert.Equal(1, l.m_cageLid.transform.up.y, 4);
			Assert.Equal(0, l.m_cageLid.transform.up.z, 4);
		}
	}

	[Fact]
	public void CageOffersItsUsesFromItsStateOnlyWhileEnabled()
	{
		// The cage starts open and disabled, with no captive and a usage animation other than the
		// default.
		Level l = new Level(c => { c.m_npcTree.enabled = false; c.m_cage.m_capturedAI = null; c.m_cage.m_startOpen = true; c.m_cage.m_enabledAtStart = false; c.m_cage.m_usageAnimation = eUsageAnimation.StandingNoOrient; });
		using (LogCapture log = new LogCapture())
		{
			l.Play(1.6f);
			// Starting open sets the lid without playing any cage sound.
			Assert.DoesNotContain("AudioSource on Cage", log.Text);
		}
		Assert.Equal(0, l.m_cageLid.transform.up.y, 4);
		Assert.Equal("none none none none", Uses(l.m_cage));
		Assert.Equal(eUsageAnimation.StandingNoOrient, l.m_cage.GetUsageAnimation());
		l.m_cage.EnableObject();
		Assert.Equal("CageClose none none none", Uses(l.m_cage));
		l.m_cage.UseObject();
		// Closing offers CageBreakOut and switches the usage animation to Standing; putting the
		// player in the cage switches it back.
		Assert.Equal("CageBreakOut none none none", Uses(l.m_cage));
		Assert.Equal(eUsageAnimation.Standing, l.m_cage.GetUsageAnimation());
		l.m_cage.PutPlayerInCage();
		Assert.Equal(eUsageAnimation.StandingNoOrient, l.m_cage.GetUsageAnimation());
		l.m_playerMovement.PickupBody(l.m_npcCore);
		// Carrying a body offers StashBody, and with a captive already inside this becomes
		// TrunkHasBodyAlready.
		Assert.Equal("none StashBody none none", Uses(l.m_cage));
		l.m_cage.StartWithCapturedAI(l.m_enemyPrefab.GetComponent<BTEnemyCore>());
		Assert.Equal("none TrunkHasBodyAlready none none", Uses(l.m_cage));
		l.m_playerMovement.RemoveCarriedBody();
		// When the player carries nothing, a live captive gives Talk. Setting the voice end time
		// to 9 hides Talk, and a dead captive gives RetrieveBody.
		Assert.Equal("CageBreakOut Talk none none", Uses(l.m_cage));
		l.m_enemyPrefab.GetComponent<BTVoiceManager>().mv_currentVoiceEndTime = 9;
		Assert.Equal("CageBreakOut none none none", Uses(l.m_cage));
		l.m_enemyPrefab.GetComponent<BTEnemyCore>().mv_dead = true;
		Assert.Equal("CageBreakOut RetrieveBody none none", Uses(l.m_cage));
	}

	[Fact]
	public void CageStashesTalksToAndHandsOutCaptives()
	{
		Level l = new Level(c => c.m_npcTree.enabled = false);
		BTEnemyCore npc = l.m_npcCore;
		l.Play(0.1f);
		// The level's NPC starts inside the cage as its captive.
		Assert.True(npc.mv_captured);
		// While the captive is conscious, the secondary use talks to it and returns false.
		Assert.False(l.m_cage.UseObjectSecondary());
		Assert.Same(npc, l.m_player.GetComponent<PlayerCore>().mv_talkingTo);
		npc.mv_unconscious = true;
		// Once the captive is unconscious, the secondary use hands its body to the player.
		Assert.True(l.m_cage.UseObjectSecondary());
		Assert.Same(npc, l.m_playerMovement.mv_carriedBody);
		l.Play(1.6f);
		Assert.Equal("none StashBody none none", Uses(l.m_cage));
		npc.transform.position = Vector3.zero;
		// Stashing moves the body to the cage position and marks it captured and no longer
		// carried.
		Assert.True(l.m_cage.UseObjectSecondary());
		Assert.True(npc.transform.position == l.m_cage.transform.position);
		Assert.True(npc.mv_captured && !npc.mv_carriedByPlayer && !l.m_playerMovement.CarryingBody());
		l.Play(1.1f);
		Assert.Equal(1, l.m_cageLid.transform.up.y, 4);
		Assert.Equal("CageBreakOut RetrieveBody none none", Uses(l.m_cage));
		l.m_cage.UseObjectSecondary();
		l.Play(1.6f);
		BTEnemyCore guard = l.m_enemyPrefab.GetComponent<BTEnemyCore>();
		guard.mv_unconscious = true;
		// The NPC and the guard each go through open, stash, close and retrieve. RemoveCarriedBody
		// returns the retrieved body, which proves it is the one that was stashed.
		foreach (BTEnemyCore body in new BTEnemyCore[] { npc, guard })
		{
			l.m_cage.UseObject();
			l.Play(1.1f);
			l.m_playerMovement.PickupBody(body);
			Assert.True(l.m_cage.UseObjectSecondary());
			l.Play(3.0f);
			Assert.Equal(1, l.m_cageLid.transform.up.y, 4);
			Assert.True(body.mv_captured);
			Assert.Equal("CageBreakOut RetrieveBody none none", Uses(l.m_cage));
			Assert.True(l.m_cage.UseObjectSecondary());
			Assert.Same(body, l.m_playerMovement.RemoveCarriedBody());
			l.Play(1.6f);
		}
		// The last retrieve leaves the cage open.
		Assert.Equal(0, l.m_cageLid.transform.up.y, 4);
	}

	[Fact]
	public void OpeningCageFreesConsciousCaptivesWithTheirAwardAndThePlayer()
	{
		Level l = new Level(c => c.m_npcTree.enabled = false);
		SteamAchievementPlatform.Awards.Clear();
		PlayerHealth health = l.m_player.GetComponent<PlayerHealth>();
		l.Play(0.1f);
		// Both the player and the NPC are inside when the cage is opened.
		health.mv_captured = true;
		l.m_cage.PutPlayerInCage();
		l.m_cage.UseObject();
		l.Play(1.4f);
		// Both are still captive 1.4 s after opening and are freed by 1.5 s, and freeing them
		// awards achievement 0 once.
		Assert.True(health.mv_captured && l.m_npcCore.mv_captured);
		l.Play(0.1f);
		Assert.False(health.mv_captured || l.m_npcCore.mv_captured);
		Assert.Equal(new KeyValuePair<int, float>(0, 100), Assert.Single(SteamAchievementPlatform.Awards));
		// With the Generic name, freeing a live or a dead captive leaves the freed count at 1 and
		// adds no award.
		l.m_npcVoiceManager.m_npcNameEnum = NPCName.Generic;
		for (int i = 0; i < 2; i++)
		{
			l.m_cage.UseObject();
			l.Play(1.1f);
			l.m_cage.StartWithCapturedAI(l.m_npcCore);
			l.m_npcCore.mv_dead = i > 0;
			l.m_cage.UseObject();
			l.Play(1.6f);
			Assert.False(l.m_npcCore.mv_captured);
			Assert.Equal(1, l.m_achievementsManager.mv_npcFreedFromCageCount);
		}
		Assert.Single(SteamAchievementPlatform.Awards);
	}

	[Fact]
	public void CageStateIsSavedAndRestoredInAFreshLevel()
	{
		Level a = new Level(c => c.m_npcTree.enabled = false);
		a.Play(0.1f);
		a.m_cage.UseObject();
		a.Play(1.5f);
		a.m_cage.StartWithCapturedAI(a.m_npcCore);
		string save = a.m_cage.GetSaveData<string>();
		// The second level loads from a save and starts with the cage disabled and the NPC not
		// captured, so any later state comes from the restore.
		Level b = new Level(c => { c.m_debugCheats.m_loadingFromASave = true; c.m_npcTree.enabled = false; c.m_cage.m_enabledAtStart = false; });
		b.Play(0.1f);
		Assert.False(b.m_npcCore.mv_captured);
		Assert.Equal("none none none none", Uses(b.m_cage));
		using (LogCapture log = new LogCapture())
		{
			// Restoring brings back the open lid, the enabled state and the captive without
			// playing any audio.
			b.m_cage.RestoreFromSave(save);
			Assert.Equal(0, b.m_cageLid.transform.up.y, 4);
			Assert.Equal("CageClose Talk none none", Uses(b.m_cage));
			// Save text without the expected content logs 'cannot cast' and leaves the restored
			// state as it was.
			b.m_cage.RestoreFromSave("<InteractiveCage/>");
			Assert.Contains("cannot cast", log.Text);
			Assert.DoesNotContain("AudioSource", log.Text);
		}
		Assert.Equal("CageClose Talk none none", Uses(b.m_cage));
		b.m_cage.UseObjectSecondary();
		// The restored captive is alive, so the secondary use talks to it.
		Assert.Same(b.m_npcCore, b.m_player.GetComponent<PlayerCore>().mv_talkingTo);
	}

	[Fact]
	public void RadioPlaysFromItsStartPointForItsPlaytime()
	{
		// Playtime is 2 s and the start time is fixed at 42; the sound object is tagged so the
		// test can find it.
		Level l = new Level(c => { c.m_radio.m_radioPlaytime = 2; c.m_radio.m_songStartTimeMin = c.m_radio.m_songStartTimeMax = 42; c.m_radio.m_soundObject.tag = "Respawn"; c.m_radio.m_soundObject.transform.position = Vector3.zero; });
		AudioSource source = l.m_radio.GetComponent<AudioSource>();
		Assert.Equal("TurnOn none none none", Uses(l.m_radio));
		l.Play(0.1f);
		Assert.True(l.m_radio.UseObject());
		Assert.True(source.isPlaying);
		Assert.Equal(42, source.time);
		// Using the radio moves a tagged sound object to the radio's position.
		Assert.Contains(GameObject.FindGameObjectsWithTag("Respawn"), o => o.transform.position == l.m_radio.transform.position);
		l.Play(1.5f);
		// A second use 1.5 s in restarts the 2 s playtime. The song still plays 3 s after the
		// first use and has stopped 2.1 s after the second.
		l.m_radio.UseObject();
		l.Play(1.5f);
		Assert.True(source.isPlaying);
		l.Play(0.6f);
		Assert.False(source.isPlaying);
	}
}
