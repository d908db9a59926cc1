/*
 * Holds the player's option settings and cross-save progress (finished scenarios, ending chapter
 * titles, tutorial flags, unlocked inventory sets, stat counters, language and input bindings) and
 * keeps them in PPPlayerPrefs. Awake caches the controller components, fills every field with
 * defaults, then subscribes to the prefs-loaded event and starts a load unless a debug cheat skips
 * it. When the event fires, LoadSettings runs GetPrefValues, which overlays stored values in
 * blocks gated by the stored settings version, so anything missing from an older save keeps its
 * default. SaveSettings is the write path: SetPrefValues writes every field under its key, then
 * Save persists them.
 */
using UnityEngine;

public class SavedSettings : MonoBehaviour
{
	// Increment this version number whenever we save out a new build, make sure the old saveloads don't contain invalid variables.
	public static int m_currentSaveGameVersion = 12;

	// Only ever increment this version number, so that prefs can be deleted if invalid on dev's computers by incrementing.
	private static int m_currentBuildSettingsVersion = 23;
	
	/// <summary>
	/// These strings are the PPPlayerPrefs keys shared by SetPrefValues, GetPrefValues and
	/// DebugPrefValues; renaming one means an existing stored value is no longer found and the
	/// getter's fallback (0 for ints) is used instead.
	/// </summary>
	private static string m_settingsVersionNumberString = "settingsVersion";
	private static string m_tutorialTextOnString = "tutorialTextOn";
	private static string m_musicOnString = "musicOn";
	private static string m_autoZoomOnString = "autoZoomOn";
	private static string m_mouseMovementOnString = "mouseMovementOn";
	private static string m_mouseMovementTankOnString = "mouseMovementTankOn";
	private static string m_subtitlesOnString = "subtitlesOn";
	private static string m_tobiiOnString = "tobiiOn";
    private static string m_traditionalViewAndSprintButtonsString = "traditionalViewSprintButtons";
    private static string m_tobiiAimingString = "tobiiAiming";
	private static string m_tobiiCeilingsString = "tobiiCeilings";
	private static string m_tobiiCleanUIString = "tobiiCleanUI";
	private static string m_tobiiLookAroundString = "tobiiLookAround";
	private static string m_tobiiSightConesString = "tobiiSightCones";
	private static string m_tobiiUseableGlowString = "tobiiUseableGlow";
	private static string m_tobiiTutorialOnString = "tobiiTutorialOn";
	private static string m_musicVolumeString = "musicVolume";
	private static string m_lastPlayedScenarioString = "lastPlayedScenario";
	private static string m_scenarioFinishedString = "scenarioFinished";
	private static string m_chapterTitleAchievedString = "chapterTitleAchieved";
    private static string m_chapterTitleAchievedMaxDifficultyString = "chapterMaxDifficulty";
	private static string m_tutorialCompletedString = "tutorialCompleted";
	private static string m_tutorialBlockCompletedString = "tutorialBlockCompletedString";
    private static string m_loadGameWarningDisplayedString = "loadGameWarningDisplayed";
	private static string m_completedTutorialSectionString = "tutorialSectionFinished";
	private static string m_lastLevelStartNoteShownString = "lastLevelStartNoteShown";
    private static string m_inventoryPlayerSelectablesUnlockedString = "inventoryUnlocks";
	private static string m_savedGameAvailableString = "savedGameAvailable";
	private static string m_endingsAchievedCountString = "endingsAchievedCount";
	private static string m_takedownCountString = "takedownCount";
	private static string m_rockDistractionCountString = "rockDistractionCount";
	private static string m_stickUpSearchCountString = "stickUpSearchCount";
	private static string m_gotCapturedCountString = "gotCapturedCount";
	private static string m_hidBodyCountString = "hidBodyCount";
	private static string m_alarmSetOffsString = "alarmSetOffsString";
	private static string m_gamesStartedString = "gamesStartedString";
	private static string m_currentLanguageString = "currentLanguageString";
	private static string m_bindingsString = "bindingsString";

	// Default settings.
	[Header("These are the settings defaults for the game.")]
	public bool m_defaultTutorialTextOn = true;
	/// <summary>
	/// Inspector-set defaults; SetToDefaultSettings copies them into the live fields below on every
	/// Awake.
	/// </summary>
	public bool m_defaultMusicOn = true;
	public float m_defaultMusicVolume = 1.0f;
	public bool m_defaultAutoZoomOn = true;
	public bool m_defaultMouseMovementOn = true;
    /// <summary>
    /// With no initializer these three start false unless the Inspector sets them.
    /// </summary>
    public bool m_defaultTobiiOn;
    public bool m_defaultSubtitlesOn;
    public bool m_defaultMouseTankMovementOn;

	// Settings.
	[HideInInspector] public bool m_tutorialTextOn = true;
	[HideInInspector] public bool m_musicOn = true;
	[HideInInspector] public float m_musicVolume = 1.0f;
	[HideInInspector] public bool m_tobiiOn;
    [HideInInspector] public bool m_orientToMouseMovementOn;
    [HideInInspector] public bool m_orientToMouseMovementTankOn;
    [HideInInspector] public bool m_traditionalViewAndSprintButtons;
	/// <summary>
	/// These initializers are overwritten in Awake, since SetToDefaultSettings sets every tobii
	/// sub-option to true regardless.
	/// </summary>
	[HideInInspector] public bool m_tobiiAiming = true;
	[HideInInspector] public bool m_tobiiCeilings = true;
	[HideInInspector] public bool m_tobiiCleanUI = true;
	[HideInInspector] public bool m_tobiiLookAround = true;
	[HideInInspector] public bool m_tobiiSightCones = true;
	[HideInInspector] public bool m_tobiiUseableGlow = true;
	[HideInInspector] public bool m_tobiiTutorialOn = true;
	[HideInInspector] public bool m_doAutoZoom = true;
	[HideInInspector] public bool m_subtitlesOn = true;

	// All of these flags are used for the login screen dialog boxes + the level start alerts.
	[HideInInspector] public bool[] m_scenarioFinished;
	/// <summary>
	/// eNarrativeScenario.Count is the length DefaultPlayerSavedData gives m_scenarioFinished, so
	/// this value is not a valid index into that array.
	/// </summary>
	[HideInInspector] public eNarrativeScenario m_lastPlayedScenario = eNarrativeScenario.Count;

	/// <summary>
	/// DefaultPlayerSavedData resets this to -1, but GetPrefValues falls back to 0 when a
	/// version-15 save lacks the key.
	/// </summary>
	[HideInInspector] public int m_savedGameAvailableID;

	// Lets just use settings to save this one.
	[HideInInspector] public bool m_completedTutorialSection;
	/// <summary>
	/// Reset to -1 by DefaultPlayerSavedData, while GetPrefValues falls back to 0 if the key is
	/// missing.
	/// </summary>
	[HideInInspector] public int m_lastLevelStartNoteShown = -1;

	[HideInInspector] public bool[] m_tutorialCompleted;
	[HideInInspector] public bool[] mv_tutorialBlockCompleted;

	[HideInInspector] public bool[] m_endingChapterTitleAchieved;

    /// <summary>
    /// One entry per ending chapter title, parallel to m_endingChapterTitleAchieved; both are sized
    /// from MoralitySystem.staticEndingChapterTitleCount and reset to Easy.
    /// </summary>
    [HideInInspector] public eDifficultyLevels[] m_endingChapterTitleAchievedMaxDifficulty;

	[HideInInspector] public bool m_loadGameWarningDisplayed;

    // Player saved inventory
    [HideInInspector] public bool[] mv_inventoryPlayerSelectablesUnlocked;

	/// <summary>
	/// These counters are zeroed by DefaultPlayerSavedData and only restored from prefs when the
	/// stored version reaches 16, 17 or 18.
	/// </summary>
	[HideInInspector] public int m_endingsAchievedCount;

	[HideInInspector] public int mv_takedownCount;
	[HideInInspector] public int mv_rocksDistractionCount;
	[HideInInspector] public int mv_stickUpSearchCount;
	[HideInInspector] public int mv_gotCapturedCount;
	[HideInInspector] public int mv_hidBodyCount;
	[HideInInspector] public int mv_alarmSetOffs;
	[HideInInspector] public int mv_gamesStarted;

	[HideInInspector] public eLanguages mv_currentLanguage;

	/// <summary>
	/// Stored only as a string; GetPrefValues hands it to RestoreBindings, which passes it to the
	/// action set's Load.
	/// </summary>
	[HideInInspector] public string mv_bindingsSaveData;

	/// <summary>
	/// Cached in Awake; SetToDefaultSettings and GetPrefValues use the music manager and debug
	/// cheats directly, so they must not run before Awake.
	/// </summary>
	private MusicManager m_musicManager;
	private DebugCheats m_debugCheats;
	private BaseAchievementPlatform m_achievementPlatform;
	
	// Initialize values.
	private void Awake()
	{
		// Awake needs an object tagged GameController carrying DebugCheats and MusicManager,
		// because SetToDefaultSettings immediately reads both.
		GameObject controller = GameObject.FindGameObjectWithTag("GameController");
		m_debugCheats = controller.GetComponent<DebugCheats>();
		m_musicManager = controller.GetComponent<MusicManager>();
        // Set up first so AwardAchievement works even when the prefs load is skipped.
        SetupAchievementPlatform();

		// Start out with these default values.
		SetToDefaultSettings();

		// Exchange any data with the players inventory that needs storing.
		DefaultPlayerSavedData();

		// If someone arrived from the store with a pre-saved language selection
		if(mv_currentLanguage != eLanguages.English)
		{
			// mv_currentLanguage was just filled from PPStrings.DetectLanguage in
			// SetToDefaultSettings, so this pushes a detected non-English language to the string
			// system.
			ChangeLanguage(mv_currentLanguage);
		}
		
		// Load from preferences + game save.
		if(!m_debugCheats.m_showDemoEndScreen && !m_debugCheats.m_forceFirstTimePlayerExperience)
        {
            // The handler is added before Load is called, so it is not missed if Load raises the
            // event during the call. When either debug flag is set, nothing is read and all
            // defaults stay.
            PPPlayerPrefs.singleton.d_PlayerPrefsLoaded += OnPrefsLoaded;
            PPPlayerPrefs.singleton.Load();
		}
	}

    /// <summary>
    /// Removing the handler stops the PPPlayerPrefs singleton from calling back into a destroyed
    /// component; removing a handler that was never added, as on the debug path, does nothing.
    /// </summary>
    protected void OnDestroy()
    {
        PPPlayerPrefs.singleton.d_PlayerPrefsLoaded -= OnPrefsLoaded;
    }

    protected void OnPrefsLoaded()
    {
        // Each time prefs finish loading, the stored values are laid over whatever is currently in
        // the fields.
        LoadSettings();
    }

	public void SetToDefaultSettings()
	{
		// Language is redetected here too, so resetting to defaults also resets the language
		// field, though it is not pushed to PPStrings here.
		mv_currentLanguage = PPStrings.DetectLanguage();
		
		// Set the default settings.
		m_tutorialTextOn = m_defaultTutorialTextOn;
		m_musicOn = m_defaultMusicOn;
		m_musicVolume = m_defaultMusicVolume;
		// The volume goes to the music manager right away, not only on the next save or load.
		m_musicManager.SetMasterVolume(m_musicVolume);
		m_subtitlesOn = m_defaultSubtitlesOn;
		m_doAutoZoom = m_defaultAutoZoomOn;
		m_orientToMouseMovementOn = m_defaultMouseMovementOn;
        // This option has no Inspector default and always resets to off.
        m_traditionalViewAndSprintButtons = false;
		m_orientToMouseMovementTankOn = m_defaultMouseTankMovementOn;
        // The debug option forces tank-style mouse movement off here; GetPrefValues separately
        // forces m_orientToMouseMovementOn on under the same flag.
        if(m_debugCheats.m_disableMouseControlOption)
        {
            m_orientToMouseMovementTankOn = false;
        }
		
		// Only the main tobii switch comes from the Inspector; every sub-option resets to true.
		m_tobiiOn = m_defaultTobiiOn;
		m_tobiiAiming = true;
		m_tobiiCeilings = true;
		m_tobiiCleanUI = true;
		m_tobiiLookAround = true;
		m_tobiiSightCones = true;
		m_tobiiUseableGlow = true;
		m_tobiiTutorialOn = true;
	}

	public void DefaultPlayerSavedData()
	{
		m_lastPlayedScenario = eNarrativeScenario.Count;
		// The sizes 6 and 5 used here are repeated in InitTutorialTextReminders; they must stay
		// in step or that method will index out of range.
		m_scenarioFinished = new bool[(int)eNarrativeScenario.Count];

		for(int i = 0; i < m_scenarioFinished.Length; ++i)
		{
			m_scenarioFinished[i] = false;
		}

		// Both ending arrays take the same length so index i refers to the same chapter title in
		// each.
		m_endingChapterTitleAchieved = new bool[MoralitySystem.staticEndingChapterTitleCount];
        m_endingChapterTitleAchievedMaxDifficulty = new eDifficultyLevels[MoralitySystem.staticEndingChapterTitleCount];
        
        for(int i = 0; i < MoralitySystem.staticEndingChapterTitleCount; ++i)
		{
            m_endingChapterTitleAchieved[i] = false;
            m_endingChapterTitleAchievedMaxDifficulty[i] = eDifficultyLevels.Easy;
		}

		m_endingsAchievedCount = 0;

		mv_takedownCount = 0;
		mv_rocksDistractionCount = 0;
		mv_stickUpSearchCount = 0;
		mv_gotCapturedCount = 0;
		mv_hidBodyCount = 0;
		mv_alarmSetOffs = 0;
		mv_gamesStarted = 0;

		m_loadGameWarningDisplayed = false;

		m_savedGameAvailableID = -1;
		m_completedTutorialSection = false;

		m_lastLevelStartNoteShown = -1;

        // Requires an object tagged Player with a PlayerInventory; one unlock flag is made per
        // entry in m_playerChosenInventorySets, all false.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        PlayerInventory inventory = player.GetComponent<PlayerInventory>();
        mv_inventoryPlayerSelectablesUnlocked = new bool[inventory.m_playerChosenInventorySets.Length];

        for(int i = 0; i < inventory.m_playerChosenInventorySets.Length; ++i)
        {
            mv_inventoryPlayerSelectablesUnlocked[i] = false;
        }

		// The arrays must be allocated before InitTutorialTextReminders, which writes indices 0 to
		// 4 and 0 to 5 into them.
		mv_tutorialBlockCompleted = new bool[6];
		m_tutorialCompleted = new bool[5];
		InitTutorialTextReminders();
	}

	/// <summary>
	/// Returns true if at least one ending chapter title is set.
	/// </summary>
	public bool AnyEndingAchieved()
	{
		// Scans every entry without stopping early; an empty array returns false.
		bool hasAnyEnding = false;

		for(int i = 0; i < m_endingChapterTitleAchieved.Length; ++i)
		{
			if(m_endingChapterTitleAchieved[i])
			{
				hasAnyEnding = true;
			}
		}

		return(hasAnyEnding);
	}

	public void ErasePlayerSavedData()
	{
		// Resets progress in memory only, leaving option settings untouched; the reset reaches
		// PPPlayerPrefs only when SaveSettings is next called. The current save game is then
		// erased through SaveLoad with false as its argument.
		DefaultPlayerSavedData();

		SaveLoad saveLoad = SaveLoad.singleton;
		saveLoad.EraseCurrentSaveGame(false);
	}

	// Initializes the tutorial text UI scripts, so that they can react to events in the game and display reminders.
	public void InitTutorialTextReminders()
	{
		// Fixed counts that assume m_tutorialCompleted has at least 5 entries and
		// mv_tutorialBlockCompleted at least 6.
		for(int index = 0; index < 5; index++)
		{
			m_tutorialCompleted[index] = false;
		}

		for(int i = 0; i < 6; ++i)
		{
			mv_tutorialBlockCompleted[i] = false;
		}
	}
	
	// Save the settings via preferences.
	protected void SetPrefValues()
	{
		// Boolean's are saved as INT's. 1 == true, 0 == false.
		PPPlayerPrefs.singleton.SetInt(m_settingsVersionNumberString, m_currentBuildSettingsVersion);
		// Each bool is read back with == 1, so any stored int other than 1 becomes false. The
		// version key written just before ensures the next load runs every block.
		PPPlayerPrefs.singleton.SetInt(m_tutorialTextOnString, m_tutorialTextOn ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_musicOnString, m_musicOn ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_autoZoomOnString, m_doAutoZoom ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_mouseMovementOnString, m_orientToMouseMovementOn ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_mouseMovementTankOnString, m_orientToMouseMovementTankOn ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_traditionalViewAndSprintButtonsString, m_traditionalViewAndSprintButtons ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_subtitlesOnString, m_subtitlesOn ? 1 : 0);
		PPPlayerPrefs.singleton.SetFloat(m_musicVolumeString, m_musicVolume);
		
		PPPlayerPrefs.singleton.SetInt(m_tobiiOnString, m_tobiiOn ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_tobiiAimingString, m_tobiiAiming ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_tobiiCeilingsString, m_tobiiCeilings ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_tobiiCleanUIString, m_tobiiCleanUI ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_tobiiLookAroundString, m_tobiiLookAround ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_tobiiSightConesString, m_tobiiSightCones ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_tobiiUseableGlowString, m_tobiiUseableGlow ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_tobiiTutorialOnString, m_tobiiTutorialOn ? 1 : 0);
		
		// Enums are written as their int values and cast back on load.
		PPPlayerPrefs.singleton.SetInt(m_lastPlayedScenarioString, (int)m_lastPlayedScenario);
		// Arrays are written at whatever length they currently have, which may be a length loaded
		// from an earlier save.
		PPPlayerPrefs.singleton.SetArray<bool>(m_scenarioFinishedString, m_scenarioFinished);

		PPPlayerPrefs.singleton.SetArray<bool>(m_chapterTitleAchievedString, m_endingChapterTitleAchieved);
        PPPlayerPrefs.singleton.SetArray<eDifficultyLevels>(m_chapterTitleAchievedMaxDifficultyString, m_endingChapterTitleAchievedMaxDifficulty);

		PPPlayerPrefs.singleton.SetInt(m_completedTutorialSectionString, m_completedTutorialSection ? 1 : 0);
		PPPlayerPrefs.singleton.SetInt(m_lastLevelStartNoteShownString, m_lastLevelStartNoteShown);
		PPPlayerPrefs.singleton.SetArray<bool>(m_tutorialCompletedString, m_tutorialCompleted);
		PPPlayerPrefs.singleton.SetArray<bool>(m_tutorialBlockCompletedString, mv_tutorialBlockCompleted);
        PPPlayerPrefs.singleton.SetInt(m_loadGameWarningDisplayedString, m_loadGameWarningDisplayed ? 1 : 0);
        PPPlayerPrefs.singleton.SetArray<bool>(m_inventoryPlayerSelectablesUnlockedString, mv_inventoryPlayerSelectablesUnlocked);
		// Written as-is, including -1 after a reset.
		PPPlayerPrefs.singleton.SetInt(m_savedGameAvailableString, m_savedGameAvailableID);
		
		// Stats counters.
		PPPlayerPrefs.singleton.SetInt(m_endingsAchievedCountString, m_endingsAchievedCount);
		
		PPPlayerPrefs.singleton.SetInt(m_takedownCountString, mv_takedownCount);
		PPPlayerPrefs.singleton.SetInt(m_rockDistractionCountString, mv_rocksDistractionCount);
		PPPlayerPrefs.singleton.SetInt(m_stickUpSearchCountString, mv_stickUpSearchCount);
		PPPlayerPrefs.singleton.SetInt(m_gotCapturedCountString, mv_gotCapturedCount);
		PPPlayerPrefs.singleton.SetInt(m_hidBodyCountString, mv_hidBodyCount);

		PPPlayerPrefs.singleton.SetInt(m_alarmSetOffsString, mv_alarmSetOffs);
		PPPlayerPrefs.singleton.SetInt(m_gamesStartedString, mv_gamesStarted);

		// Stored as an int and later applied through ChangeLanguage.
		PPPlayerPrefs.singleton.SetInt(m_currentLanguageString, (int)mv_currentLanguage);

		PPPlayerPrefs.singleton.SetString(m_bindingsString, mv_bindingsSaveData);
	}
	
	// Get the settings from preferences.
	protected void GetPrefValues()
	{
		// A missing key gives 0, so no block runs and everything keeps its default. Each block
		// tests >= its version: a save made at version 12 restores blocks 1 to 12, while the
		// mouse-movement values from 13 and 14 keep their defaults.
		int savedSettingsVersion = PPPlayerPrefs.singleton.GetInt(m_settingsVersionNumberString, 0);

		if(savedSettingsVersion >= 1)
		{
			// Boolean's are saved as INT's. 1 == true, 0 == false.
			m_tutorialTextOn = (PPPlayerPrefs.singleton.GetInt(m_tutorialTextOnString, 0) == 1);
			m_musicOn = (PPPlayerPrefs.singleton.GetInt(m_musicOnString, 0) == 1);
			// Unlike the booleans' Inspector defaults, a missing volume key under version 1 or
			// later reads as 0.0.
			m_musicVolume = PPPlayerPrefs.singleton.GetFloat(m_musicVolumeString, 0.0f);
			m_musicManager.SetMasterVolume(m_musicVolume);
		}

		if(savedSettingsVersion >= 3)
		{
			// Falls back to 0, not to the Count value DefaultPlayerSavedData uses.
			m_lastPlayedScenario = (eNarrativeScenario)PPPlayerPrefs.singleton.GetInt(m_lastPlayedScenarioString, 0);
			// GetArray replaces the array built in DefaultPlayerSavedData, so its length is
			// whatever was saved, not the scenario count allocated there.
			m_scenarioFinished = PPPlayerPrefs.singleton.GetArray<bool>(m_scenarioFinishedString);
		}

		if(savedSettingsVersion >= 4)
		{
			m_completedTutorialSection = (PPPlayerPrefs.singleton.GetInt(m_completedTutorialSectionString, 0) == 1);
		}

		if(savedSettingsVersion >= 5)
		{
			m_tobiiOn = (PPPlayerPrefs.singleton.GetInt(m_tobiiOnString, 0) == 1);
		}

		if(savedSettingsVersion >= 6)
		{
			// Replaces the 5-entry array from DefaultPlayerSavedData with the stored one, at its
			// stored length.
			m_tutorialCompleted = PPPlayerPrefs.singleton.GetArray<bool>(m_tutorialCompletedString);
		}

		if(savedSettingsVersion >= 7)
		{
			// Replaced at the stored length; m_endingChapterTitleAchievedMaxDifficulty is only
			// replaced from version 21, so before that the two arrays may differ in length.
			m_endingChapterTitleAchieved = PPPlayerPrefs.singleton.GetArray<bool>(m_chapterTitleAchievedString);
		}

		if(savedSettingsVersion >= 8)
		{
			mv_inventoryPlayerSelectablesUnlocked = PPPlayerPrefs.singleton.GetArray<bool>(m_inventoryPlayerSelectablesUnlockedString);
		}

		if(savedSettingsVersion >= 9)
		{
			// Fallback here is 0 rather than the -1 default.
			m_lastLevelStartNoteShown = PPPlayerPrefs.singleton.GetInt(m_lastLevelStartNoteShownString, 0);
		}

		if(savedSettingsVersion >= 10)
		{
			// m_tobiiTutorialOn is not part of this block; it is read only from version 22.
			m_tobiiAiming = (PPPlayerPrefs.singleton.GetInt(m_tobiiAimingString, 0) == 1);
			m_tobiiCeilings = (PPPlayerPrefs.singleton.GetInt(m_tobiiCeilingsString, 0) == 1);
			m_tobiiCleanUI = (PPPlayerPrefs.singleton.GetInt(m_tobiiCleanUIString, 0) == 1);
			m_tobiiLookAround = (PPPlayerPrefs.singleton.GetInt(m_tobiiLookAroundString, 0) == 1);
			m_tobiiSightCones = (PPPlayerPrefs.singleton.GetInt(m_tobiiSightConesString, 0) == 1);
			m_tobiiUseableGlow = (PPPlayerPrefs.singleton.GetInt(m_tobiiUseableGlowString, 0) == 1);
		}

		if(savedSettingsVersion >= 11)
		{
			// Replaces the 6-entry array with the stored one, at its stored length.
			mv_tutorialBlockCompleted = PPPlayerPrefs.singleton.GetArray<bool>(m_tutorialBlockCompletedString);
		}

		if(savedSettingsVersion >= 12)
		{
			m_subtitlesOn = (PPPlayerPrefs.singleton.GetInt(m_subtitlesOnString, 0) == 1);
			m_doAutoZoom = (PPPlayerPrefs.singleton.GetInt(m_autoZoomOnString, 0) == 1);
		}

		if(savedSettingsVersion >= 13)
		{
			m_orientToMouseMovementOn = (PPPlayerPrefs.singleton.GetInt(m_mouseMovementOnString, 0) == 1);
		}

		if(savedSettingsVersion >= 14)
		{
			m_orientToMouseMovementTankOn = (PPPlayerPrefs.singleton.GetInt(m_mouseMovementTankOnString, 0) == 1);
		}

		if(savedSettingsVersion >= 15)
		{
			m_savedGameAvailableID = PPPlayerPrefs.singleton.GetInt(m_savedGameAvailableString, 0);
		}

		if(savedSettingsVersion >= 16)
		{
			m_endingsAchievedCount = PPPlayerPrefs.singleton.GetInt(m_endingsAchievedCountString, 0);
		}

		if(savedSettingsVersion >= 17) 
		{
			mv_takedownCount = PPPlayerPrefs.singleton.GetInt(m_takedownCountString, 0);
			mv_rocksDistractionCount = PPPlayerPrefs.singleton.GetInt(m_rockDistractionCountString, 0);
			mv_stickUpSearchCount = PPPlayerPrefs.singleton.GetInt(m_stickUpSearchCountString, 0);
			mv_gotCapturedCount = PPPlayerPrefs.singleton.GetInt(m_gotCapturedCountString, 0);
			mv_hidBodyCount = PPPlayerPrefs.singleton.GetInt(m_hidBodyCountString, 0);
		}

		if(savedSettingsVersion >= 18) 
		{
			mv_alarmSetOffs = PPPlayerPrefs.singleton.GetInt(m_alarmSetOffsString, 0);
			mv_gamesStarted = PPPlayerPrefs.singleton.GetInt(m_gamesStartedString, 0);
		}

		if(savedSettingsVersion >= 19) 
		{
			// ChangeLanguage applies the stored language and updates mv_currentLanguage; for saves
			// older than 19 the detected language from SetToDefaultSettings remains.
			eLanguages startingLanguage = (eLanguages)PPPlayerPrefs.singleton.GetInt(m_currentLanguageString, 0);
			ChangeLanguage(startingLanguage);
		}

		if(savedSettingsVersion >= 20)
		{
			m_traditionalViewAndSprintButtons = (PPPlayerPrefs.singleton.GetInt(m_traditionalViewAndSprintButtonsString, 0) == 1);
		}

		if(savedSettingsVersion >= 21)
		{
            m_endingChapterTitleAchievedMaxDifficulty = PPPlayerPrefs.singleton.GetArray<eDifficultyLevels>(m_chapterTitleAchievedMaxDifficultyString);
            m_loadGameWarningDisplayed = (PPPlayerPrefs.singleton.GetInt(m_loadGameWarningDisplayedString, 0) == 1);
		}

		if(savedSettingsVersion >= 22)
		{
			m_tobiiTutorialOn = (PPPlayerPrefs.singleton.GetInt(m_tobiiTutorialOnString, 0) == 1);
		}

		if(savedSettingsVersion >= 23)
		{
			// An empty string (also the fallback for a missing key) skips RestoreBindings and logs
			// an error instead.
			mv_bindingsSaveData = PPPlayerPrefs.singleton.GetString(m_bindingsString, string.Empty);
			
			if(mv_bindingsSaveData != string.Empty)
			{
				RestoreBindings();
			}
			else
			{
				Debug.LogError("Bindings string is empty quote!");
			}
		}

		// Runs after every version block, so it overrides any stored mouse-movement value whenever
		// the debug option is set.
		if(m_debugCheats.m_disableMouseControlOption)
		{
			m_orientToMouseMovementOn = true;
		}
	}

	private void ChangeLanguage(eLanguages languageToSet)
	{
		// The language field is updated even when no CentralSystems object exists, so the choice
		// is still saved by the next SetPrefValues.
		GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");

		if(centralSystems != null)
		{
			PPStrings stringController = centralSystems.GetComponent<PPStrings>();
			stringController.SetLocalizationLanguage(languageToSet, false);
		}

		mv_currentLanguage = languageToSet;
	}

	public void RestoreBindings()
	{
		// Bindings load only when the action set exists and the string is non-empty; otherwise
		// current bindings are left as they are.
		GameInput gameInput = GameInput.GetGameInput();

		if(gameInput.m_actionSet != null && mv_bindingsSaveData != string.Empty)
		{
			gameInput.m_actionSet.Load(mv_bindingsSaveData);
		}
	}

	// Print the settings stored in preferences.
	protected void DebugPrefValues()
	{
		// Reads straight from PPPlayerPrefs, not from the fields, and covers only a few keys.
		Debug.Log("SAVED SETTINGS VERSION = " + PPPlayerPrefs.singleton.GetInt(m_settingsVersionNumberString, 0));
		
		Debug.Log("m_tutorialTextOn = " + ((PPPlayerPrefs.singleton.GetInt(m_tutorialTextOnString, 0) == 1 ? true : false)));
		Debug.Log("m_musicOn = " + ((PPPlayerPrefs.singleton.GetInt(m_musicOnString, 0) == 1 ? true : false)));
		Debug.Log("m_musicVolume = " + PPPlayerPrefs.singleton.GetFloat(m_musicVolumeString, 0.0f));
		Debug.Log("m_tobiicOn = " + ((PPPlayerPrefs.singleton.GetInt(m_tobiiOnString, 0) == 1 ? true : false)));
		Debug.Log("m_lastPlayedScenario = " + (PPPlayerPrefs.singleton.GetInt(m_lastPlayedScenarioString, 0)));
		Debug.Log("m_completedTutorialSection = " + (PPPlayerPrefs.singleton.GetInt(m_completedTutorialSectionString, 0) == 1));

		Debug.Log("Not printing everything!  BRILETRO stopped updating this.");
	}

	public void SaveSettings()
	{
		// Writing all keys first and then calling Save persists one consistent set of values.
		SetPrefValues();
		PPPlayerPrefs.singleton.Save();
	}

	protected void OnPrefsDeleted()
	{
        // Removes itself from SaveLoad's delete-succeeded event before saving, so each
        // subscription runs only once.
        SaveLoad.singleton.d_DeleteCorruptPrefsSucceeded -= OnPrefsDeleted;
        PPPlayerPrefs.singleton.Save();
	}

	public void LoadSettings()
	{
		// Load settings.
		GetPrefValues();
	}

	public void SetTutorialSectionCompleted()
	{
		// Marking the tutorial done also turns the tobii tutorial off, and both are persisted at
		// once.
		m_completedTutorialSection = true;
		m_tobiiTutorialOn = false;
		SaveSettings();
	}

	// This is for public/outside-script facing achievements.
	public void AwardAchievement(int iAchIndex)
	{
		if(m_achievementPlatform != null)
		{
			// The index and 100.0f are passed on unchanged to the platform.
			m_achievementPlatform.AwardAchievement(iAchIndex, 100.0f);
		}
		else
		{
			Debug.LogError("Achievement award attempted but achievement platform was null.");
		}
	}

	private void SetupAchievementPlatform()
	{
		// Created and initialized during Awake, before the defaults are applied.
		m_achievementPlatform = new SteamAchievementPlatform();
		
		if(m_achievementPlatform != null)
		{
			m_achievementPlatform.Initialize();
		}
	}
}
