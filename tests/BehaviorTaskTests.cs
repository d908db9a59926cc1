/*
 * Runs the PA and NPC behavior tasks inside a test level and checks which clips play, in what
 * order, on which sources, and how each task ends. Clips are made with Level.Clip, and Plays
 * rebuilds the order of play from the log lines the audio sources write. Timings rest on the PA
 * helper's 1 s lines with 1 s gaps, so a new line starts about every 2 s and each Play step
 * brackets one of those starts. Other tests set display-text and AI-state tasks and read back the
 * HUD, the voice manager and the player inventory.
 */
using System.Linq;
using System.Text.RegularExpressions;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Samples;
using UnityEngine;
using Xunit;

public class BehaviorTaskTests
{
	/// <summary>
	/// Every clip made here lasts 1 s, which the 2 s line cycle in these tests relies on.
	/// </summary>
	static AudioClip[] C(params string[] names)
	{
		return names.Select(n => Level.Clip(n, 1)).ToArray();
	}

	/// <summary>
	/// on is a regex fragment, so Siren\\d gathers lines from every siren in log order, and only
	/// the captured clip names are joined with spaces.
	/// </summary>
	static string Plays(LogCapture cap, string on)
	{
		return string.Join(" ", Regex.Matches(cap.Text, "AudioSource on " + on + " plays (\\w+)").Select(m => m.Groups[1].Value));
	}

	// Lines of 1 s, 1 s apart, in order.
	static BTPAVBasicPlayer PA(params string[] core)
	{
		return new BTPAVBasicPlayer { m_playDialogInOrder = true, m_delayBtwnCoreDlgMin = 1, m_delayBtwnCoreDlgMax = 1, m_coreDialog = C(core) };
	}

	/// <summary>
	/// One core line and one single-clip list per morality case, ending once every fitting line has
	/// played; each clip is named after its list, so Plays shows which list was chosen.
	/// </summary>
	static BTPAVBasicPlayer Moral()
	{
		BTPAVBasicPlayer t = PA("Core");
		t.m_lightMoralityDialog = C("L");
		t.m_darkMoralityDialog = C("D");
		t.m_mixedMoralityDialog = C("M");
		t.m_isaacDarkRebeccaLightDialog = C("IdRl");
		t.m_isaacLightRebeccaDarkDialog = C("IlRd");
		t.m_isaacLightMoralityDialog = C("Il");
		t.m_isaacDarkMoralityDialog = C("Id");
		t.m_rebeccaLightMoralityDialog = C("Rl");
		t.m_rebeccaDarkMoralityDialog = C("Rd");
		t.m_endWhenAllDialogPlayed = true;
		return t;
	}

	[Fact]
	public void ChangeConvStateFlagMarksSpokeOnceAllLinesPlayedAndLoops()
	{
		BTPAVBasicPlayer t = PA("A", "B");
		t.m_changeConvStateWhenAllDialogPlayed = true;
		using LogCapture cap = new();
		Level level = new Level(l => l.m_paTree.m_task = t);
		// Lines start at about 0, 2, 4, 6 and 8 s, so 9 s give A B A B A. Spoke is set only after
		// both lines have played, and the task keeps looping as Running.
		level.Play(2);
		Assert.NotEqual(eConversationState.Spoke, level.m_paVoiceManager.mv_conversationState);
		level.Play(7);
		Assert.Equal(eConversationState.Spoke, level.m_paVoiceManager.mv_conversationState);
		Assert.Equal("A B A B A", Plays(cap, "Siren0"));
		Assert.Equal(TaskStatus.Running, level.m_paTree.ExecutionStatus);
	}

	[Fact]
	public void PAPlayerPlaysStartThenFittingLinesOnEverySirenAndEnds()
	{
		BTPAVBasicPlayer t = Moral();
		t.m_startDialog = C("Hi");
		t.m_concludingDialog = C("Bye");
		t.m_triggerScriptOnStart = t.m_triggerScriptMixedEnd = true;
		using LogCapture cap = new();
		ScriptTrigger script = null;
		Level level = new Level(l =>
		{
			l.m_paTree.m_task = t;
			l.m_moralitySystem.mv_moralityIsaac = ePreacherMorality.Dark;
			l.m_paVoiceManager.m_scriptDialogTriggered = script = l.m_centralSystems.AddComponent<ScriptTrigger>();
		});
		// Isaac is dark and Rebecca stays at the level's default, which the chosen lines M, IdRl
		// and Rl show counts as light.
		level.Play(4);
		Assert.Equal("Hi Core", Plays(cap, "Siren0"));
		level.Play(8);
		Assert.Equal(TaskStatus.Running, level.m_paTree.ExecutionStatus);
		// The last line, Rl, starts near 10 s, so the task is still Running at 12 s and succeeds
		// by 13.5 s without playing Bye; each line appears once per siren.
		level.Play(1.5f);
		Assert.Equal(TaskStatus.Success, level.m_paTree.ExecutionStatus);
		Assert.Equal("Hi Hi Core Core M M IdRl IdRl Id Id Rl Rl", Plays(cap, "Siren\\d"));
		Assert.Contains("HUD subtitle: \"IdRl\" for 5 s", cap.Text);
		Assert.Equal(eConversationState.Spoke, level.m_paVoiceManager.mv_conversationState);
		// Set off twice, once at start and once for the mixed ending.
		Assert.Equal(2, script.mv_timesSetOff);
	}

	[Theory]
	[InlineData(ePreacherMorality.Light, ePreacherMorality.Light, "Core L Il Rl")]
	[InlineData(ePreacherMorality.Dark, ePreacherMorality.Dark, "Core D Id Rd")]
	[InlineData(ePreacherMorality.Light, ePreacherMorality.Dark, "Core M IlRd Il Rd")]
	[InlineData(ePreacherMorality.Dark, ePreacherMorality.Light, "IdRl", true)]
	public void MoralitiesPickTheirLines(ePreacherMorality isaac, ePreacherMorality rebecca, string lines, bool pairedOnly = false)
	{
		// Matching moralities pick L or D and no paired line, while mixed picks M and the paired
		// list, then each name's own list follows; with only the paired list set and no core
		// lines, that one line plays and the task still succeeds.
		BTPAVBasicPlayer t = Moral();
		if (pairedOnly)
		{
			t = PA();
			t.m_isaacDarkRebeccaLightDialog = C("IdRl");
			t.m_endWhenAllDialogPlayed = true;
		}
		using LogCapture cap = new();
		Level level = new Level(l =>
		{
			l.m_paTree.m_task = t;
			l.m_moralitySystem.mv_moralityIsaac = isaac;
			l.m_moralitySystem.mv_moralityRebecca = rebecca;
		});
		level.Play(11.5f);
		Assert.Equal(lines, Plays(cap, "Siren0"));
		Assert.Equal(TaskStatus.Success, level.m_paTree.ExecutionStatus);
	}

	[Fact]
	public void NPCVoicePlaysOneLineOnItsOwnSourceThenEnds()
	{
		using LogCapture cap = new();
		Level level = new Level(l =>
		{
			BTPAVBasicPlayer t = (BTPAVBasicPlayer)l.m_npcTree.m_task;
			t.m_delayBtwnCoreDlgMin = t.m_delayBtwnCoreDlgMax = 1;
			t.m_concludingDialog = C("Bye");
		});
		// Pausing PA dialog for a conversation does not hold back this NPC voice, which plays on
		// the Scooter source.
		level.m_alarmSystem.ConversationStartHandlePADialog();
		level.Play(2.9f);
		Assert.Equal(TaskStatus.Running, level.m_npcTree.ExecutionStatus);
		// It succeeds between 2.9 s and 3.4 s without the concluding Bye, and restarting it with
		// OnStart plays the line again within 0.1 s.
		level.Play(0.5f);
		Assert.Equal(TaskStatus.Success, level.m_npcTree.ExecutionStatus);
		Assert.Equal("Scooter_LetMeOut", Plays(cap, "Scooter"));
		Assert.Equal(eConversationState.Spoke, level.m_npcVoiceManager.mv_conversationState);
		BTPAVBasicPlayer task = (BTPAVBasicPlayer)level.m_npcTree.m_task;
		task.OnStart();
		level.Play(0.1f);
		Assert.Equal(TaskStatus.Running, task.OnUpdate());
		Assert.Equal("Scooter_LetMeOut Scooter_LetMeOut", Plays(cap, "Scooter"));
	}

	[Fact]
	public void ShuffledLinesAreReshuffledOnEachWrap()
	{
		BTPAVBasicPlayer t = PA("A", "B", "C", "D");
		t.m_playDialogInOrder = false;
		using LogCapture cap = new();
		// 70 s at one line per 2 s gives about 35 lines, enough for eight full rounds of four;
		// each round must be a reordering of ABCD, and not all rounds may match.
		new Level(l => l.m_paTree.m_task = t).Play(70);
		string[][] rounds = Plays(cap, "Siren0").Split(' ').Chunk(4).Take(8).ToArray();
		Assert.All(rounds, r => Assert.Equal("ABCD", string.Concat(r.Order())));
		Assert.True(rounds.Select(r => string.Concat(r)).Distinct().Count() > 1);
	}

	[Fact]
	public void GlobalLinesAndIndexAreSharedThroughTheVoiceManager()
	{
		BTPAVBasicPlayer a = PA("A", "B", "C");
		a.m_useGlobalDialogLines = a.m_playOneLineOnly = true;
		using LogCapture cap = new();
		Level level = new Level(l => l.m_paTree.m_task = a);
		// The first task plays one global line and succeeds, then a second task with no lines of
		// its own picks up B from the shared list and index, leaving the index at 2.
		level.Play(3);
		Assert.Equal(TaskStatus.Success, level.m_paTree.ExecutionStatus);
		level.m_centralSystems.AddComponent<BehaviorTree>().m_task = new BTPAVBasicPlayer { m_useGlobalDialogLines = true };
		level.Play(0.2f);
		Assert.Equal("A B", Plays(cap, "Siren0"));
		Assert.Equal(2, level.m_paVoiceManager.mv_currentVoiceIndex);
	}

	[Fact]
	public void SpecialLinePlaysFirstAndOnceAndMusicOnlyWhenCleared()
	{
		BTPAVBasicPlayer t = PA("A");
		t.m_includeSpecialDialogLines = true;
		using LogCapture cap = new();
		Level level = new Level(l => l.m_paTree.m_task = t);
		BTVoiceManager vm = level.m_paVoiceManager;
		vm.mv_specialLineOfDialog = Level.Clip("Ad", 1);
		vm.mv_specialLineOfDialogTags = new[] { "ad" };
		// The special line plays first, with its tags in the subtitle, and then the core line
		// every 2 s: Ad at 0 s, A at 2 s and at 4 s.
		level.Play(5);
		Assert.Equal("Ad A A", Plays(cap, "Siren0"));
		Assert.Contains("HUD subtitle: \"Ad\" for 5 s [ad]", cap.Text);
		// A music special line waits until cleared, so only A plays in the next 2 s; once cleared,
		// Song plays and then A.
		vm.mv_specialLineOfDialog = Level.Clip("Song", 1);
		vm.mv_specialDialogIsMusic = true;
		level.Play(2);
		vm.mv_specialDialogMusicClearedToPlay = true;
		level.Play(4);
		Assert.Equal("Ad A A A Song A", Plays(cap, "Siren0"));
	}

	[Fact]
	public void PausedPALinesWaitUnlessNotPausedOrPlayedNow()
	{
		BTPAVBasicPlayer u = PA("B");
		u.m_dontPausePADialog = true;
		using LogCapture cap = new();
		Level level = new Level(l =>
		{
			l.m_paTree.m_task = PA("A");
			l.m_centralSystems.AddComponent<BehaviorTree>().m_task = u;
		});
		// The paused A task stays silent while B, marked not to pause, plays at 0 s and 2 s, and
		// the debug cheat then lets A play within 0.1 s.
		level.m_alarmSystem.ConversationStartHandlePADialog();
		level.Play(3);
		Assert.Equal("B B", Plays(cap, "Siren0"));
		level.m_debugCheats.m_playNextDialogNow = true;
		level.Play(0.1f);
		Assert.Equal("B B A", Plays(cap, "Siren0"));
	}

	[Fact]
	public void LifetimeEndsWithoutConcludingClipButStoppingFromOutsidePlaysIt()
	{
		BTPAVBasicPlayer a = PA("A");
		a.m_playerLifetime = 3;
		a.m_triggerScriptDarkEnd = true;
		a.m_concludingDialog = C("ByeA");
		BTPAVBasicPlayer b = PA("B");
		b.m_concludingDialog = C("ByeB");
		BehaviorTree tree = null;
		using LogCapture cap = new();
		Level level = new Level(l =>
		{
			l.m_paTree.m_task = a;
			(tree = l.m_centralSystems.AddComponent<BehaviorTree>()).m_task = b;
			l.m_paVoiceManager.m_scriptDialogTriggered = l.m_centralSystems.AddComponent<ScriptTrigger>();
		});
		// Both tasks share Siren0, alternating A and B until a's 3 s lifetime ends with Success
		// and no ByeA. Disabling b's tree from outside plays ByeB, and the dark-end script is not
		// set off.
		level.Play(5);
		Assert.Equal(TaskStatus.Success, level.m_paTree.ExecutionStatus);
		tree.DisableBehavior();
		Assert.Equal("A B A B B ByeB", Plays(cap, "Siren0"));
		Assert.Equal(0, level.m_paVoiceManager.m_scriptDialogTriggered.mv_timesSetOff);
	}

	[Fact]
	public void DisplayTextShowsTextForTenSecondsThenSpoke()
	{
		Level level = new Level(l => l.m_npcTree.m_task = new BTPAVDisplayText { m_textToDisplay = "Hello" });
		// The default duration is 10 s: the text is still shown at 9.9 s, and by 10.3 s the task
		// is done, Spoke is set and the text is cleared.
		level.Play(9.9f);
		Assert.Equal("Hello", level.m_hudManager.mv_scriptText);
		Assert.Equal(TaskStatus.Running, level.m_npcTree.ExecutionStatus);
		level.Play(0.4f);
		Assert.Equal(TaskStatus.Success, level.m_npcTree.ExecutionStatus);
		Assert.Equal(eConversationState.Spoke, level.m_npcVoiceManager.mv_conversationState);
		Assert.Equal("", level.m_hudManager.mv_scriptText);
	}

	[Fact]
	public void DisplayTextEndsAfterItsOwnDurationOrRunsOn()
	{
		BTPAVDisplayText a = new BTPAVDisplayText { m_textToDisplay = "A", m_doDefaultDuration = false, m_behaviorDurationTime = 3 };
		Level level = new Level(l =>
		{
			l.m_npcTree.m_task = a;
			l.m_paTree.m_task = new BTPAVDisplayText { m_doDefaultDuration = false };
		});
		// m_behaviorDurationTime 3 ends the first task between 2.9 s and 3.3 s, while the PA task
		// with the default off and no duration set is still Running 23.3 s in.
		level.Play(2.9f);
		Assert.Equal("A", level.m_hudManager.mv_scriptText);
		Assert.Equal(TaskStatus.Running, level.m_npcTree.ExecutionStatus);
		level.Play(0.4f);
		Assert.Equal(TaskStatus.Success, level.m_npcTree.ExecutionStatus);
		Assert.Equal("", level.m_hudManager.mv_scriptText);
		level.Play(20);
		Assert.Equal(TaskStatus.Running, level.m_paTree.ExecutionStatus);
	}

	[Fact]
	public void ChangeAIStateAppliesEachSetOption()
	{
		Level level = new Level(l => l.m_npcTree.m_task = new BTVChangeAIState
		{
			m_makeHostile = true,
			m_setConversationState = eConversationState.Speaking,
			m_enableFollowOption = true,
			mv_setCanReceiveObjects = eLogicState.True,
			m_setReceiveObject0State = eGiveObjectState.Wanted,
			m_setReceiveObject1State = eGiveObjectState.Given,
			m_setReceiveObject2State = eGiveObjectState.Refused,
			m_setGunGiveState = eGiveObjectState.Given,
			m_setJoinCultState = eGiveObjectState.Refused,
			m_giveIsaacRebeccaMap = eLogicState.True
		});
		// One 0.1 s step applies every option and succeeds, and the three receive-object states
		// land in mv_desiredObjectStates in order.
		level.Play(0.1f);
		BTVoiceManager vm = level.m_npcVoiceManager;
		Assert.Equal(TaskStatus.Success, level.m_npcTree.ExecutionStatus);
		Assert.True(level.m_npc.GetComponent<BTEnemySight>().mv_hostile);
		Assert.Equal(eConversationState.Speaking, vm.mv_conversationState);
		Assert.True(vm.mv_canBeAskedToFollowPlayer && vm.mv_canReceiveObjectsNow);
		Assert.Equal(new[] { eGiveObjectState.Wanted, eGiveObjectState.Given, eGiveObjectState.Refused }, vm.mv_desiredObjectStates);
		Assert.Equal(eGiveObjectState.Given, vm.mv_gunGiveState);
		Assert.Equal(eGiveObjectState.Refused, vm.mv_joinCultState);
		Assert.True(level.m_playerInventory.mv_hasIsaacRebeccaMap);
	}

	[Fact]
	public void ChangeAIStateLeavesDefaultsAloneAndClearsReceivingOnFalse()
	{
		BTVoiceManager vm = null;
		Level level = new Level(l =>
		{
			l.m_npcTree.m_task = new BTVChangeAIState { mv_setCanReceiveObjects = eLogicState.False, m_giveIsaacRebeccaMap = eLogicState.False };
			vm = l.m_npcVoiceManager;
			vm.mv_canReceiveObjectsNow = true;
			vm.mv_conversationState = eConversationState.Spoke;
			vm.mv_gunGiveState = eGiveObjectState.Wanted;
			vm.mv_desiredObjectStates[1] = eGiveObjectState.Given;
		});
		// Options left at their defaults change nothing, so the preset conversation state, the gun
		// state and the Given at index 1 survive, while False clears the receiving flag and
		// withholds the map.
		level.Play(0.1f);
		Assert.False(vm.mv_canReceiveObjectsNow || vm.mv_canBeAskedToFollowPlayer || level.m_playerInventory.mv_hasIsaacRebeccaMap);
		Assert.False(level.m_npc.GetComponent<BTEnemySight>().mv_hostile);
		Assert.Equal(eConversationState.Spoke, vm.mv_conversationState);
		Assert.Equal(eGiveObjectState.Wanted, vm.mv_gunGiveState);
		Assert.Equal(new[] { eGiveObjectState.Unchanged, eGiveObjectState.Given, eGiveObjectState.Unchanged }, vm.mv_desiredObjectStates);
	}
}
