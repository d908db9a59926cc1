/*
 * Runs a level-wide alarm: it is on whenever the stored player sighting position differs from
 * DEF.RESET_POSITION. SetOffAlarm records a sighting, switches on every registered alarm box and
 * spawns extra enemies at tagged spawn points within a distance band around the player. The number
 * spawned depends on difficulty and on a morality-system state. Update counts down the auto-reset,
 * keeps the siren audio in step with the alarm state and re-enables the system after a timed
 * disable. PA voice clips play through each siren's second AudioSource, quieter during
 * conversations. State round-trips through AlarmSystemSaveData, with spawned enemies stored as
 * unique save IDs.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlarmSystem : MonoBehaviour, ISaveDataContainer {

	[Header("Spawning Enemies")]
	public float m_alarmEnemyMinDistance = 20.0f;
	public float m_alarmEnemyMaxDistance = 80.0f;
	public GameObject m_spawnedEnemyPrefab;
	/// <summary>
	/// Squared copies of the min and max distances, computed once in Awake so spawn filtering can
	/// compare against sqrMagnitude; editing the public distances after Awake does not change them.
	/// </summary>
	float m_alarmEnemyMinDistance2;
	float m_alarmEnemyMaxDistance2;
	/// <summary>
	/// Per-difficulty spawn counts; the LaterState values apply when the morality system's
	/// mv_PAdialogMiddleState is True, and zero means that case spawns nothing.
	/// </summary>
	public int m_numEnemiesToSpawnEasy = 0;
	public int m_numEnemiesToSpawnEasyLaterState = 0;
	public int m_numEnemiesToSpawnMedium = 1;
	public int m_numEnemiesToSpawnMediumLaterState = 1;
	public int m_numEnemiesToSpawnHard = 2;
	public int m_numEnemiesToSpawnHardLaterState = 2;
	public int m_numEnemiesToSpawnImpossible = 2;
	public int m_numEnemiesToSpawnImpossibleLaterState = 2;
	/// <summary>
	/// Cap on tracked spawned enemies still alive; spawning stops once the tracked list reaches it.
	/// </summary>
	public int m_maxEnemiesToSpawn = 6;
	public float m_timeToKeepSpawnedEnemyAlive = 60.0f;

	List<AlarmBox> m_alarmBoxes;
	/// <summary>
	/// Doubles as the alarm flag: AlarmOn compares it with DEF.RESET_POSITION, so writing any other
	/// value turns the alarm on.
	/// </summary>
	Vector3 mv_playerPosition = DEF.RESET_POSITION;
	PPClock m_clock;

	PPObjectManager m_objectManager;
	AudioSource[] m_sirens;
	[HideInInspector]
		public AudioSource[] m_sirensVoice;
	GameObject m_player;
	PlayerInventory m_playerInventory;
	MoralitySystem m_moralitySystem;
	PPAchievementsManager m_achievementsManager;
	HUDManager m_hudManager;
	GameObject[] m_alarmEnemySpawns;

	public float m_resetAlarmDelay = 5.0f;
	bool m_paDialogPaused = false;
	public float m_lowerSirenVoiceVolume = 0.5f;
	public float m_fullSirenVoiceVolume = 1.0f;

	public float m_PADialogPauseTimeAfterVO = 5.0f;
	/// <summary>
	/// Clock time at which PA dialog unpauses; -1 means nothing is scheduled.
	/// </summary>
	float m_timeToUnpausePADialog = -1;

	/// <summary>
	/// Seconds left before the alarm auto-resets; 0 means no countdown is running.
	/// </summary>
	float mv_countdownToReset = 0.0f;
	DifficultyLevelManager m_difficultyManager;
	ReplayManager m_replayManager;

	[HideInInspector]
		public int mv_canSeePlayerEnemyCount;
	[HideInInspector]
		public bool mv_deadBodyFound = false;
	[HideInInspector]
	public float mv_playerRelatedGunfireTime;
	List<BTEnemyCore> mv_trackedSpawnedEnemies;

	bool mv_alarmSystemEnabled = true;
	/// <summary>
	/// Clock time after which Update re-enables the system; -1 means no timed re-enable is pending.
	/// </summary>
	float mv_alarmSytemDisabledTime = -1;
	public float m_extendedDisableMinutes = 2.0f;

	float mv_currentAlarmTime = 0.0f;
	// Use this for initialization
	void Awake () {
		// FindGameObjectWithTag returns null when no object has the tag, so a Player with
		// PlayerInventory and a LevelSpawnController with ReplayManager must exist before this
		// runs.
		m_player = GameObject.FindGameObjectWithTag("Player");
		m_playerInventory = m_player.GetComponent<PlayerInventory>();
		GameObject[] sirens = GameObject.FindGameObjectsWithTag("Siren");
		m_sirens = new AudioSource[sirens.Length];
		m_sirensVoice = new AudioSource[sirens.Length];
		m_difficultyManager = GetComponent<DifficultyLevelManager>();
		mv_trackedSpawnedEnemies = new List<BTEnemyCore>();

		for (int sIndex = 0; sIndex < m_sirens.Length; sIndex++)
		{
			// The first AudioSource is the siren sound and the second the PA voice; any further
			// sources are ignored.
			AudioSource[] sirenAS = sirens[sIndex].GetComponents<AudioSource>();
			if (sirenAS.Length > 0)
			{
				m_sirens[sIndex] = sirenAS[0];
			}

			if (sirenAS.Length > 1)
			{
				m_sirensVoice[sIndex] = sirenAS[1];
			}
		}

		// Alarm boxes are the UsableObject-tagged objects that carry an AlarmBox component.
		GameObject[] alarmBoxesGO = GameObject.FindGameObjectsWithTag("UsableObject");
		m_alarmBoxes = new List<AlarmBox>();
		AlarmBox alarmBox;
		for (int i = 0; i < alarmBoxesGO.Length; i++)
		{
			alarmBox = alarmBoxesGO[i].GetComponent<AlarmBox>();
			if (alarmBox != null)
			{
				m_alarmBoxes.Add(alarmBox);
			}
		}

		m_alarmEnemySpawns = GameObject.FindGameObjectsWithTag("AlarmSpawn");
		m_alarmEnemyMinDistance2 = m_alarmEnemyMinDistance*m_alarmEnemyMinDistance;
		m_alarmEnemyMaxDistance2 = m_alarmEnemyMaxDistance*m_alarmEnemyMaxDistance;
		m_moralitySystem = GetComponent<MoralitySystem>();
		m_hudManager = HUDManager.GetHudManager();
		m_objectManager = GetComponent<PPObjectManager>();
		m_achievementsManager = GetComponent<PPAchievementsManager>();
		m_clock = GetComponent<PPClock>();
		if (m_moralitySystem == null)
		{
			Debug.LogError("Did not find morality system on  Alarm system object!");
		}
		mv_playerRelatedGunfireTime = -1000;

		GameObject spawnController = GameObject.FindGameObjectWithTag("LevelSpawnController");
		m_replayManager = spawnController.GetComponent<ReplayManager>();
	}

	/// <summary>
	/// Uses the replay manager's current alarm enemy when it returns one, otherwise the configured
	/// prefab.
	/// </summary>
	GameObject GetSpawnedEnemy()
	{
		GameObject enemyToUse = m_spawnedEnemyPrefab;
		GameObject replayOverrideEnemy = m_replayManager.GetCurrentAlarmEnemy();
		if (replayOverrideEnemy != null)
		{
			enemyToUse = replayOverrideEnemy;
		}
		return enemyToUse;
	}
	/// <summary>
	/// Disables for m_extendedDisableMinutes of clock time (2 minutes gives now + 120) and suspends
	/// every box; the alarm position is not reset here, and Update re-enables and resets once the
	/// time passes.
	/// </summary>
	public void ExtendedDisable()
	{
		mv_alarmSystemEnabled = false;
		mv_alarmSytemDisabledTime = m_clock.time+(m_extendedDisableMinutes*60);

		for (int i = 0; i < m_alarmBoxes.Count; i++)
		{
			m_alarmBoxes[i].SetAlarmSuspended();
		}

	}

	public bool SomeoneHasPlayerInSight()
	{
		return (mv_canSeePlayerEnemyCount > 0);
	}

	//Called by the BT mission end
	public void DeleteSpawnedEnemies()
	{
		// Entries are not removed here; null ones are logged and skipped.
		for (int i = 0; i < mv_trackedSpawnedEnemies.Count; i++)
		{
			if (mv_trackedSpawnedEnemies[i] == null)
			{
				Debug.LogError("Tracked spawned enemey "+i+" is null!");
				continue;
			}
			mv_trackedSpawnedEnemies[i].DestroyNPC();
		}
	}

	void Update () 
	{
		// The countdown only runs while the alarm is on, no body is found and a delay is set. On
		// expiry it resets only if nobody sees the player, and is cleared either way so it needs
		// another ResetAlarmDelay to restart.
		if (AlarmOn() 
		    && !mv_deadBodyFound
		    && mv_countdownToReset > 0)
		{
			mv_countdownToReset -= m_clock.deltaTime;
			if (mv_countdownToReset <= 0)
			{
				if (!SomeoneHasPlayerInSight())
				{
					ResetAlarmNow();
				}
				mv_countdownToReset = 0;
			}
		}

		// Runs every frame so siren playback follows AlarmOn.
		SwitchAlarms();

		// Handles timed re-enables from both ExtendedDisable and ResetAlarmNowFromScript.
		if (mv_alarmSytemDisabledTime != -1 
		    && mv_alarmSytemDisabledTime < m_clock.time)
		{
			//NOTEW: Don't register alarm being turned off since that didn't happen in gameplay and BT's are resumed from suspended state
			mv_alarmSystemEnabled = true;
			mv_alarmSytemDisabledTime = -1;
			ResetAlarmNow();
		}

		if (m_timeToUnpausePADialog != -1 && m_timeToUnpausePADialog < m_clock.time)
		{
			UnpausePADialogNow();
		}
	}

	public Vector3 GetPlayerSightedPosition()
	{
		return mv_playerPosition;
	}
	public float GetCurrentPlayerSightedTime()
	{
		return mv_currentAlarmTime;
	}
	/// <summary>
	/// Ignored while disabled. Every call while enabled spawns another wave, even if the alarm is
	/// already on; UpdateAlarmPosition also cancels any pending reset countdown.
	/// </summary>
	public void SetOffAlarm(Vector3 newPlayerPosition)
	{
		if (mv_alarmSystemEnabled)
		{
			UpdateAlarmPosition(newPlayerPosition);
			m_moralitySystem.RecordAlarmSetOff();
			m_achievementsManager.RecordAlarmSetOff();
			for (int i = 0; i < m_alarmBoxes.Count; i++)
			{
				m_alarmBoxes[i].SetAlarmState(true);
			}

			SpawnAlarmEnemies();
		}
	}

	/// <summary>
	/// Writing RESET_POSITION makes AlarmOn false, and SwitchAlarms stops the sirens on the next
	/// Update; the enabled flag and countdown are left unchanged.
	/// </summary>
	public void ResetAlarmNow()
	{
		mv_playerPosition = DEF.RESET_POSITION;
		mv_deadBodyFound = false;
		for (int i = 0; i < m_alarmBoxes.Count; i++)
		{
			m_alarmBoxes[i].SetAlarmState(false);
		}
	}

	float m_alarmLastScriptResetTime = 0;
	/// <summary>
	/// Resets and then disables the system for 10 seconds of clock time; the reset time is exposed
	/// through AlarmLastResetTime.
	/// </summary>
	public void ResetAlarmNowFromScript()
	{
		m_alarmLastScriptResetTime = m_clock.time;
		ResetAlarmNow();

		mv_alarmSystemEnabled = false;
		mv_alarmSytemDisabledTime = m_clock.time + 10;
	}

	/// <summary>
	/// Does not check the enabled flag. Repeated sightings while the alarm is on refresh position
	/// and time and cancel a pending reset by zeroing the countdown.
	/// </summary>
	public void UpdateAlarmPosition(Vector3 newPlayerPosition)
	{
		m_playerInventory.PlayerSeenCheckCostume();
		mv_countdownToReset = 0.0f;
		mv_playerPosition = newPlayerPosition;
		mv_currentAlarmTime = m_clock.time;
	}

	public float AlarmLastResetTime()
	{
		return m_alarmLastScriptResetTime;
	}

	/// <summary>
	/// The flag blocks the Update countdown, so the alarm then stays on until a direct reset, which
	/// clears it.
	/// </summary>
	public void DeadBodySeen()
	{
		if (AlarmOn())
		{
			mv_deadBodyFound = true;
			m_moralitySystem.RecordAlarmSetOffDeadBody();
			Debug.Log("Dead Body seen alarm!");
		}
	}

	/// <summary>
	/// -1 selects m_resetAlarmDelay (default 5 s). Passing 0 leaves no countdown running, because
	/// Update only counts values above zero; calls while the alarm is off do nothing.
	/// </summary>
	public void ResetAlarmDelay(float otherDelay = -1)
	{
		if (AlarmOn())
		{
			if (otherDelay != -1)
			{
				mv_countdownToReset = otherDelay;
			}
			else
			{
				mv_countdownToReset = m_resetAlarmDelay;
			}
		}
	}

	public void PlayerLost()
	{
		// Starts the default reset countdown only when no enemy still sees the player.
		if (AlarmOn() && !SomeoneHasPlayerInSight())
		{
			ResetAlarmDelay(-1);
		}
	}

	public bool AlarmOn()
	{
		return mv_playerPosition != DEF.RESET_POSITION;
	}
	void SwitchAlarms()
	{
		for (int i = 0; i < m_sirens.Length; i++)
		{
			if (AlarmOn())
			{
				// Play is only called when the siren is not already playing, so the clip is not
				// restarted every frame; while the alarm is off, Stop is called every frame.
				if (!m_sirens[i].isPlaying)
				{
					m_sirens[i].Play();
				}
			}
			else
			{
				m_sirens[i].Stop();
			}
		}
	}

	/// <summary>
	/// Stops each voice source and plays the new clip on it; a null clip just silences them, though
	/// the subtitle request is still made.
	/// </summary>
	public void PlayPAVoice(AudioClip clipToPlay, string[] clipToPlayTags)
	{
		for (int i = 0; i < m_sirensVoice.Length; i++)
		{
			if (m_sirensVoice[i] != null)
			{
				m_sirensVoice[i].Stop();
				if (clipToPlay != null)
				{
					m_sirensVoice[i].clip = clipToPlay;
					m_sirensVoice[i].Play();
				}
			}
		}
		m_hudManager.DisplaySubtitle(clipToPlay, 5, clipToPlayTags);
	}

	public void StopPAVoice()
	{
		for (int i = 0; i < m_sirensVoice.Length; i++)
		{
			if (m_sirensVoice[i] != null)
			{
				m_sirensVoice[i].Stop();
			}
		}
	}

	public void SetSirenVoiceVolume(float newVolume)
	{
		for (int i = 0; i < m_sirensVoice.Length; i++)
		{
			if (m_sirensVoice[i] != null)
			{
				m_sirensVoice[i].volume = newVolume;
			}
		}
	}

	/// <summary>
	/// Sets paused and cancels any pending unpause. The end handler restores full volume at once
	/// but keeps the paused flag until m_PADialogPauseTimeAfterVO seconds later, when Update calls
	/// UnpausePADialogNow.
	/// </summary>
	public void ConversationStartHandlePADialog()
	{
		m_paDialogPaused = true;
		m_timeToUnpausePADialog = -1;
		LowerSirenVoiceVolume();
	}

	public void ConversationEndHandlePADialog()
	{
		m_timeToUnpausePADialog = m_clock.time + m_PADialogPauseTimeAfterVO;
		FullSirenVoiceVolume();
	}

	void UnpausePADialogNow()
	{
		m_paDialogPaused = false;
		m_timeToUnpausePADialog = -1;
		FullSirenVoiceVolume();
	}

	public void LowerSirenVoiceVolume()
	{
		SetSirenVoiceVolume(m_lowerSirenVoiceVolume);
	}

	public void FullSirenVoiceVolume()
	{
		SetSirenVoiceVolume(m_fullSirenVoiceVolume);
	}

	public bool PADialogPaused()
	{
		return m_paDialogPaused;
	}

	/// <summary>
	/// Returns the nearest valid spawn point, or the origin when no spawn point lies inside the
	/// distance band.
	/// </summary>
	public Vector3 GetBestSpawnEnemyLocation()
	{
		List<GameObject> bestObjects = new List<GameObject>();
		GetAlarmSpawnEnemyLocations(bestObjects, 1);
		Vector3 bestPos = new Vector3(0, 0, 0);
		if (bestObjects.Count > 0)
		{
			bestPos = bestObjects[0].transform.position;
		}
		return bestPos;
	}

	/// <summary>
	/// bestObjects must arrive empty, since bestDistances starts empty and is indexed in parallel.
	/// Spawn points strictly between min and max distance from the player's current transform are
	/// kept, sorted nearest first, up to numToSpawn. Example: squared band 400–6400, points at 10,
	/// 30 and 50 m give 100 (rejected), 900 and 2500; with numToSpawn 1 the 50 m point gets bestInd
	/// 1 and is not inserted.
	/// </summary>
	void GetAlarmSpawnEnemyLocations(List<GameObject> bestObjects, int numToSpawn)
	{
		Vector3 diffVector;
		float distSqr;

		List<float> bestDistances = new List<float>();

		for (int i = 0; i < m_alarmEnemySpawns.Length; i++)
		{
			diffVector = m_alarmEnemySpawns[i].transform.position-m_player.transform.position;
			distSqr = diffVector.sqrMagnitude;
			if (distSqr > m_alarmEnemyMinDistance2 && distSqr < m_alarmEnemyMaxDistance2)
			{
				// It's valid
				// Find where it goes in our list
				int bestInd = 0;
				// Scans from the farthest entry for the last one not farther than the candidate
				// and inserts after it, so ties keep the earlier spawn point first.
				for (int checkInd = bestObjects.Count-1; checkInd >= 0; checkInd--)
				{
					if (distSqr >= bestDistances[checkInd])
					{
						bestInd = checkInd+1;
						break;
					}
				}

				if (bestInd < numToSpawn)
				{
					bestObjects.Insert(bestInd, m_alarmEnemySpawns[i]);
					bestDistances.Insert(bestInd, distSqr);
					
					if (bestObjects.Count > numToSpawn)
					{
						bestObjects.RemoveAt(bestObjects.Count-1);
						bestDistances.RemoveAt(bestDistances.Count-1);
					}
				}
			}
			
		}
	}

	/// <summary>
	/// An unlisted difficulty is logged and leaves spawnNum at 0, so nothing spawns.
	/// </summary>
	void SpawnAlarmEnemies()
	{
		int spawnNum = 0;
		bool laterState = m_moralitySystem.mv_PAdialogMiddleState == eLogicState.True;
		switch (m_difficultyManager.mv_currentDifficultyLevel)
		{
		case eDifficultyLevels.Easy:
			if (laterState)
			{
				spawnNum = m_numEnemiesToSpawnEasyLaterState;
			}
			else
			{
				spawnNum = m_numEnemiesToSpawnEasy;
			}
			break;
		case eDifficultyLevels.Medium:
			if (laterState)
			{
				spawnNum = m_numEnemiesToSpawnMediumLaterState;
			}
			else
			{
				spawnNum = m_numEnemiesToSpawnMedium;
			}
			break;
		case eDifficultyLevels.Hard:
			if (laterState)
			{
				spawnNum = m_numEnemiesToSpawnHardLaterState;
			}
			else
			{
				spawnNum = m_numEnemiesToSpawnHard;
			}
			break;
		case eDifficultyLevels.Impossible:
			if (laterState)
			{
				spawnNum = m_numEnemiesToSpawnImpossibleLaterState;
			}
			else
			{
				spawnNum = m_numEnemiesToSpawnImpossible;
			}
			break;
		default:
			Debug.Log("Unimplemented difficulty Level!");
			break;
		}

		if (spawnNum > 0)
		{
			List<GameObject> bestObjects = new List<GameObject>();
			GetAlarmSpawnEnemyLocations(bestObjects, spawnNum);

			//Remove null objects
			for (int checkInd = 0; checkInd < mv_trackedSpawnedEnemies.Count; checkInd++)
			{
				// Dead enemies are dropped too, and checkInd-- re-checks the element shifted into
				// the removed slot.
				if (mv_trackedSpawnedEnemies[checkInd] == null || mv_trackedSpawnedEnemies[checkInd].IsDead())
				{
					mv_trackedSpawnedEnemies.RemoveAt(checkInd);
					checkInd--;
				}
			}

			for (int i = 0; i < bestObjects.Count; i++)
			{
				//Spawn
				if (mv_trackedSpawnedEnemies.Count < m_maxEnemiesToSpawn)
				{
					GameObject newEnemy = m_objectManager.SpawnGameObject(GetSpawnedEnemy(), bestObjects[i].transform.position, bestObjects[i].transform.rotation, false, -2);
					BTEnemyCore btCore = newEnemy.GetComponent<BTEnemyCore>();
					btCore.TurnOffOptimizations(m_timeToKeepSpawnedEnemyAlive);
					btCore.MakeNPCDeleteWhenOutOfRange();
					btCore.MakeAlwaysReactToAlarm();
					mv_trackedSpawnedEnemies.Add(btCore);
				}
			}
		}
	}

    /// <summary>
    /// Snapshots the current state and passes it through the Serializer singleton.
    /// </summary>
    public T GetSaveData<T>()
    {
        return Serializer.singleton.GetSerializedData<T>(CreateSaveData(), false);
    }

	protected AlarmSystemSaveData CreateSaveData() {
		return new AlarmSystemSaveData(mv_playerPosition, mv_countdownToReset, mv_canSeePlayerEnemyCount, mv_deadBodyFound, mv_playerRelatedGunfireTime, mv_trackedSpawnedEnemies, mv_alarmSystemEnabled, mv_alarmSytemDisabledTime, mv_currentAlarmTime);
    }

    /// <summary>
    /// Fields assigned before a NullReferenceException keep their new values. Saved IDs with no
    /// object or no BTEnemyCore are logged and dropped. PA pause state and the script reset time
    /// are not saved, so they keep their current values.
    /// </summary>
    public void RestoreFromSave<T>(T data)
    {        
        AlarmSystemSaveData saveData = Serializer.singleton.GetDeserializedData<AlarmSystemSaveData,T>(data);
        if (saveData == null)
        {
            Debug.Log("AlarmSystem.RestoreFromSave: Error, save data passed in cannot cast to AlarmSystemSaveData.  Cannot restore.");
            return;
        }
        
        //this throws an exception if the structure did not match (null reference)
        try {            
			mv_playerPosition = saveData.m_playerPosition.CreateVector3();
			mv_countdownToReset = saveData.m_countdownToReset;
			mv_canSeePlayerEnemyCount = saveData.m_canSeePlayerEnemyCount;
			mv_deadBodyFound = saveData.m_deadBodyFound;
			mv_playerRelatedGunfireTime = saveData.m_playerRelatedGunfireTime;
            
            //convert save to trackedSpawnedEnemies
            mv_trackedSpawnedEnemies = new List<BTEnemyCore>();
            foreach (int iUniqueId in saveData.m_trackedSpawnedEnemyIDs)
            {
                GameObject go = UniqueSaveIDManager.GetGameObjectByID(iUniqueId);
                if (go != null)
                {
                    BTEnemyCore cBTCore = go.GetComponent<BTEnemyCore>();
                    if (cBTCore != null)
                    {
                        mv_trackedSpawnedEnemies.Add(cBTCore);
                    }
                    else
                    {
                        Debug.Log("AlarmSystem.RestoreFromSave: Error, could not find nearby BTEnemyCore from the stored ID: " + iUniqueId);
                    }
                }
                else 
                {
                    Debug.Log("AlarmSystem.RestoreFromSave: Error, could not find stored ID: " + iUniqueId);
                }
            }

			mv_alarmSystemEnabled = saveData.m_alarmSystemEnabled;
			mv_alarmSytemDisabledTime = saveData.m_alarmSytemDisabledTime;
			mv_currentAlarmTime = saveData.m_currentAlarmTime;
		} catch (System.NullReferenceException e) {
            Debug.Log("AlarmSystem.RestoreFromSave: Error, tried to restore but some data was null. " + e.Message);
        }
    }    
}

/// <summary>
/// Serializable snapshot: the position is stored as Float3 and enemies as unique save IDs that
/// restore resolves back through UniqueSaveIDManager.
/// </summary>
[System.Serializable]
public class AlarmSystemSaveData
{
	public Float3 m_playerPosition;
	public float m_countdownToReset;
	
	public int m_canSeePlayerEnemyCount;
	public bool m_deadBodyFound;
	public float m_playerRelatedGunfireTime;
	public List<int> m_trackedSpawnedEnemyIDs; 	//saved by unqiue id
	public bool m_alarmSystemEnabled;
	public float m_alarmSytemDisabledTime;
	public float m_currentAlarmTime;
	
	//constructor with NO arguments...
	//allows XML serialization
	public AlarmSystemSaveData() {} 
	
	/// <summary>
	/// Null enemies are skipped, but the list itself must not be null.
	/// </summary>
	public AlarmSystemSaveData(Vector3 playerPosition, float countdownToReset, int canSeePlayerEnemyCount, bool deadBodyFound, float playerRelatedGunfireTime, List<BTEnemyCore> trackedSpawnedEnemies, bool alarmSystemEnabled, float alarmSystemDisabledTime, float currentAlarmTime)
    {
		m_playerPosition = new Float3(playerPosition);
		m_countdownToReset = countdownToReset;
		m_canSeePlayerEnemyCount = canSeePlayerEnemyCount;
		m_deadBodyFound = deadBodyFound;
		m_playerRelatedGunfireTime = playerRelatedGunfireTime;
		
        m_trackedSpawnedEnemyIDs = new List<int>();        
        foreach (BTEnemyCore cEnemy in trackedSpawnedEnemies)
        {
            if (cEnemy != null)
            {
                m_trackedSpawnedEnemyIDs.Add(UniqueSaveIDManager.GetUniqueSaveID(cEnemy.gameObject));
            }
        }

		m_alarmSystemEnabled = alarmSystemEnabled;
		m_alarmSytemDisabledTime = alarmSystemDisabledTime;
		m_currentAlarmTime = currentAlarmTime;
	}
}
