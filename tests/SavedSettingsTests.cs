/*
 * Exercises SavedSettings through whole-level starts. Each test first deletes playerPrefs.txt in
 * the PPPlayerPrefs folder, so it begins from inspector defaults. Values are set and written with
 * SaveSettings, then a new Level reads them back on start, which shows what loading keeps, skips
 * or derives. Static and culture state that a test changes is restored in a finally block because
 * later tests share it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class SavedSettingsTests
{
	static string Prefs
	{
		// Creating the folder first lets File.Delete and File.WriteAllText run before any prefs
		// have ever been saved.
		get { return Path.Combine(Directory.CreateDirectory(PPPlayerPrefs.singleton.GetFolder()).FullName, "playerPrefs.txt"); }
	}

	[Fact]
	public void AwakeTakesInspectorDefaultsAndSkipsPrefsUnderDemoOrFirstTimeFlags()
	{
		File.Delete(Prefs);
		Level level = new Level();
		// The next starts must ignore this saved false for tutorial text for the test to pass.
		level.m_savedSettings.m_tutorialTextOn = false;
		level.m_savedSettings.SaveSettings();
		CultureInfo culture = CultureInfo.CurrentUICulture;
		// The UI culture de-DE is what selects German as the language on start, as asserted below.
		CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
		int endings = MoralitySystem.staticEndingChapterTitleCount;
		MoralitySystem.staticEndingChapterTitleCount = 3;
		try
		{
			// Each pass sets exactly one of the demo and first-time flags, and either one alone
			// must skip the saved prefs.
			foreach (bool demo in new[] { true, false })
			{
				level = new Level(l =>
				{
					l.m_debugCheats.m_showDemoEndScreen = demo;
					l.m_debugCheats.m_forceFirstTimePlayerExperience = !demo;
					l.m_debugCheats.m_disableMouseControlOption = true;
					l.m_savedSettings.m_defaultMouseTankMovementOn = true;
					l.m_savedSettings.m_defaultMusicVolume = 0.4f;
					l.m_playerInventory.m_playerChosenInventorySets = new string[2];
				});
				SavedSettings s = level.m_savedSettings;
				// Tutorial text is back at its default true. Tank movement stays off although its
				// default is on, because the mouse control option is disabled. Music volume comes
				// from the 0.4 default.
				Assert.True(s.m_tutorialTextOn);
				Assert.False(s.m_orientToMouseMovementTankOn);
				Assert.Equal(0.4f, level.m_musicManager.mv_masterVolume);
				// Array lengths follow their sources: 3 from the static ending count and 2 from
				// the chosen inventory sets.
				Assert.Equal(3, s.m_endingChapterTitleAchieved.Length);
				Assert.Equal(3, s.m_endingChapterTitleAchievedMaxDifficulty.Length);
				Assert.Equal(2, s.mv_inventoryPlayerSelectablesUnlocked.Length);
				Assert.Equal(eLanguages.German, level.m_centralSystems.GetComponent<PPStrings>().mv_currentLanguage);
			}
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
			MoralitySystem.staticEndingChapterTitleCount = endings;
		}
	}

	[Fact]
	public void SaveSettingsIsReadBackByTheNextStart()
	{
		File.Delete(Prefs);
		SavedSettings s = new Level(l => l.m_savedSettings.m_defaultMusicVolume = 0.6f).m_savedSettings;
		s.m_musicOn = false;
		s.m_orientToMouseMovementOn = false;
		s.m_orientToMouseMovementTankOn = true;
		s.m_traditionalViewAndSprintButtons = true;
		s.m_tobiiOn = true;
		s.m_tobiiCeilings = false;
		s.m_subtitlesOn = true;
		s.m_loadGameWarningDisplayed = true;
		s.m_lastPlayedScenario = eNarrativeScenario.ScenarioTwo;
		s.m_scenarioFinished[1] = true;
		s.m_tutorialCompleted[4] = true;
		s.mv_tutorialBlockCompleted[5] = true;
		s.m_endingChapterTitleAchieved[3] = true;
		s.m_endingChapterTitleAchievedMaxDifficulty[3] = eDifficultyLevels.Hard;
		s.mv_inventoryPlayerSelectablesUnlocked[2] = true;
		s.m_lastLevelStartNoteShown = 2;
		s.m_savedGameAvailableID = 4;
		s.m_endingsAchievedCount = 1;
		s.mv_hidBodyCount = 2;
		s.mv_gamesStarted = 3;
		s.mv_currentLanguage = eLanguages.Italian;
		s.mv_bindingsSaveData = "jump=Space;fire=Mouse0";
		s.SaveSettings();
		// Clearing the bindings means the fire binding checked below can only come from the saved
		// bindings string.
		GameInput.GetGameInput().m_actionSet.mv_bindings.Clear();
		Level level = new Level();
		s = level.m_savedSettings;
		// Master volume follows the 0.6 default that the first start gave the settings, since the
		// music volume was never changed.
		Assert.Equal(0.6f, level.m_musicManager.mv_masterVolume);
		Assert.False(s.m_musicOn || s.m_orientToMouseMovementOn || s.m_tobiiCeilings);
		Assert.True(s.m_orientToMouseMovementTankOn && s.m_traditionalViewAndSprintButtons && s.m_tobiiOn && s.m_subtitlesOn && s.m_loadGameWarningDisplayed);
		Assert.Equal(eNarrativeScenario.ScenarioTwo, s.m_lastPlayedScenario);
		// Only index 1 was set, so the other scenario flags load as false.
		Assert.Equal(new[] { false, true, false, false }, s.m_scenarioFinished);
		Assert.True(s.m_tutorialCompleted[4] && s.mv_tutorialBlockCompleted[5] && s.m_endingChapterTitleAchieved[3] && s.mv_inventoryPlayerSelectablesUnlocked[2]);
		Assert.Equal(eDifficultyLevels.Hard, s.m_endingChapterTitleAchievedMaxDifficulty[3]);
		Assert.Equal(new[] { 2, 4, 1, 2, 3 }, new[] { s.m_lastLevelStartNoteShown, s.m_savedGameAvailableID, s.m_endingsAchievedCount, s.mv_hidBodyCount, s.mv_gamesStarted });
		Assert.Equal(eLanguages.Italian, level.m_centralSystems.GetComponent<PPStrings>().mv_currentLanguage);
		Assert.Equal("Mouse0", GameInput.GetGameInput().m_actionSet.mv_bindings["fire"]);
	}

	[Fact]
	public void OlderPrefsLoadOnlyTheirBlocksAndUnversionedPrefsNothing()
	{
		File.Delete(Prefs);
		SavedSettings s = new Level().m_savedSettings;
		s.m_musicOn = false;
		s.m_subtitlesOn = true;
		s.m_orientToMouseMovementTankOn = true;
		s.mv_gamesStarted = 5;
		s.SaveSettings();
		// Rewriting the version as 12 makes the prefs look older. The music and subtitle flags
		// still load, but tank movement and the games-started count do not.
		PPPlayerPrefs.singleton.SetInt("settingsVersion", 12);
		PPPlayerPrefs.singleton.Save();
		s = new Level().m_savedSettings;
		Assert.False(s.m_musicOn);
		Assert.True(s.m_subtitlesOn);
		Assert.False(s.m_orientToMouseMovementTankOn);
		Assert.Equal(0, s.mv_gamesStarted);
		// A file with only a musicOn entry and no version loads nothing, so musicOn keeps its
		// default true.
		File.WriteAllText(Prefs, "musicOn=0");
		Assert.True(new Level().m_savedSettings.m_musicOn);
	}

	[Fact]
	public void TutorialSectionCompletedIsSavedKeepingTheLoadedVolume()
	{
		File.Delete(Prefs);
		Level level = new Level();
		level.m_savedSettings.m_musicVolume = 0.3f;
		level.m_savedSettings.SaveSettings();
		// Marking the section completed on a separate start saves the prefs again, and the 0.3
		// volume that this start loaded must survive that save.
		new Level().m_savedSettings.SetTutorialSectionCompleted();
		using (LogCapture log = new LogCapture())
		{
			level = new Level();
			// No bindings string was ever saved, so the next start logs that it is empty.
			Assert.Contains("Bindings string is empty", log.Text);
		}
		Assert.True(level.m_savedSettings.m_completedTutorialSection);
		Assert.False(level.m_savedSettings.m_tobiiTutorialOn);
		Assert.Equal(0.3f, level.m_musicManager.mv_masterVolume);
	}

	[Fact]
	public void ErasePlayerSavedDataResetsProgressAndTheSaveGame()
	{
		File.Delete(Prefs);
		SavedSettings s = new Level().m_savedSettings;
		string save = Path.Combine(PPPlayerPrefs.singleton.GetFolder(), "currentSaveGame.xml");
		File.WriteAllText(save, "<save/>");
		// AnyEndingAchieved turns true as soon as one ending flag is set.
		Assert.False(s.AnyEndingAchieved());
		s.m_endingChapterTitleAchieved[2] = true;
		Assert.True(s.AnyEndingAchieved());
		s.mv_takedownCount = 2;
		s.m_lastPlayedScenario = eNarrativeScenario.ScenarioOne;
		// Erasing clears the endings and the takedown count and sets the last scenario to
		// eNarrativeScenario.Count. It also deletes currentSaveGame.xml in the prefs folder.
		s.ErasePlayerSavedData();
		Assert.False(s.AnyEndingAchieved());
		Assert.Equal(0, s.mv_takedownCount);
		Assert.Equal(eNarrativeScenario.Count, s.m_lastPlayedScenario);
		Assert.False(File.Exists(save));
	}

	[Fact]
	public void AwardAchievementReachesThePlatformOrLogsWithoutOne()
	{
		Level level = new Level();
		// Awards is static, so it is cleared before counting.
		SteamAchievementPlatform.Awards.Clear();
		level.m_savedSettings.AwardAchievement(7);
		Assert.Equal(new KeyValuePair<int, float>(7, 100f), Assert.Single(SteamAchievementPlatform.Awards));
		GameObject off = new GameObject("Off");
		// SavedSettings on an inactive object has no achievement platform, so the award is only
		// logged and the award list keeps its single entry.
		off.SetActive(false);
		using (LogCapture log = new LogCapture())
		{
			off.AddComponent<SavedSettings>().AwardAchievement(8);
			Assert.Contains("achievement platform was null", log.Text);
		}
		Assert.Single(SteamAchievementPlatform.Awards);
	}
}
