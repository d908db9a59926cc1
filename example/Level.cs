/*
 * Builds one fixed test level in code. Every object is made through Make, then given the
 * components and field values the scripts read, and collected into a local wake list that goes to
 * EngineLoop.LoadScene. The public fields keep a handle on each object and component, so a test
 * can read or change them in the configure callback and after construction. Once the scene is
 * loaded, each listed object gets a save ID in list order. Play then advances the loaded scene a
 * fixed number of frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Samples;

/// <summary>
/// The host's part: builds the level that the scripts expect, as the editor's scene would hold
/// it. Every object starts inactive so that its inspector fields (and the configure call) are set
/// before Awake; then the scene loads and the objects wake in an order that lets each Awake find
/// what the ones before it set up.
/// </summary>
public class Level
{
	public GameObject m_player;
	public GameObject m_gameController;
	public GameObject m_centralSystems;
	public GameObject m_enemyPrefab;
	public GameObject m_npc;
	public GameObject m_cageLid;
	public GameObject[] m_sirens;
	public GameObject[] m_alarmBoxes;
	public GameObject[] m_alarmSpawns;

	public PlayerMovement m_playerMovement;
	public PlayerInventory m_playerInventory;
	public DebugCheats m_debugCheats;
	public MusicManager m_musicManager;
	public SavedSettings m_savedSettings;
	public HUDManager m_hudManager;
	public ReplayManager m_replayManager;
	public PPClock m_clock;
	public MoralitySystem m_moralitySystem;
	public PPAchievementsManager m_achievementsManager;
	public DifficultyLevelManager m_difficultyManager;
	public BTVoiceManager m_paVoiceManager;
	public AlarmSystem m_alarmSystem;
	public BehaviorTree m_paTree;
	public BTPAVBasicPlayer m_paPlayer;
	public BTEnemyCore m_npcCore;
	public BTVoiceManager m_npcVoiceManager;
	public BehaviorTree m_npcTree;
	public InteractiveCage m_cage;
	public PersonalRadio m_radio;

	/// <summary>
	/// configure receives the level with every field already filled in. Objects it creates itself
	/// are not added to the wake list, because that list is local to this constructor.
	/// </summary>
	public Level(Action<Level> configure = null)
	{
		EngineLoop.UnloadScene();

		m_player = Make("Player", "Player", Vector3.zero);
		m_playerInventory = m_player.AddComponent<PlayerInventory>();
		m_playerInventory.m_playerChosenInventorySets = new string[] { "Stealth", "Disguise", "Distraction" };
		m_playerMovement = m_player.AddComponent<PlayerMovement>();
		m_player.AddComponent<PlayerHealth>();
		m_player.AddComponent<PlayerCore>();
		m_player.AddComponent<Collider>();

		m_gameController = Make("GameController", "GameController", Vector3.zero);
		m_debugCheats = m_gameController.AddComponent<DebugCheats>();
		m_musicManager = m_gameController.AddComponent<MusicManager>();
		m_savedSettings = m_gameController.AddComponent<SavedSettings>();

		GameObject hud = Make("HUD", "Untagged", Vector3.zero);
		m_hudManager = hud.AddComponent<HUDManager>();

		GameObject spawnController = Make("LevelSpawnController", "LevelSpawnController", Vector3.zero);
		m_replayManager = spawnController.AddComponent<ReplayManager>();

		m_sirens = new GameObject[2];
		for (int i = 0; i < m_sirens.Length; i++)
		{
			m_sirens[i] = Make("Siren" + i, "Siren", new Vector3(10 * i, 5, 0));
			// Each siren gets two AudioSources: the first carries a 2 s wail clip and the second
			// starts empty. Siren0 sits at (0, 5, 0) and Siren1 at (10, 5, 0).
			m_sirens[i].AddComponent<AudioSource>().clip = Clip("SirenWail", 2.0f);
			m_sirens[i].AddComponent<AudioSource>();
		}

		m_alarmBoxes = new GameObject[2];
		for (int i = 0; i < m_alarmBoxes.Length; i++)
		{
			// The alarm boxes carry the UsableObject tag and sit 3 units apart along z, at (0, 1,
			// 0) and (0, 1, 3).
			m_alarmBoxes[i] = Make("AlarmBox" + i, "UsableObject", new Vector3(0, 1, 3 * i));
			m_alarmBoxes[i].AddComponent<AlarmBox>();
		}

		// Spawn points at 10 (inside the minimum), 30, 50 and 70 (inside the ring) and 100 (past
		// the maximum) from the player, listed far to near.
		float[] spawnDistances = { 100, 70, 10, 50, 30 };
		m_alarmSpawns = new GameObject[spawnDistances.Length];
		for (int i = 0; i < spawnDistances.Length; i++)
		{
			// The name takes the distance as text, so the objects are AlarmSpawn100, AlarmSpawn70,
			// AlarmSpawn10, AlarmSpawn50 and AlarmSpawn30, each on the x axis out from the player
			// at the origin.
			m_alarmSpawns[i] = Make("AlarmSpawn" + spawnDistances[i], "AlarmSpawn", new Vector3(spawnDistances[i], 0, 0));
		}

		m_centralSystems = Make("CentralSystems", "CentralSystems", Vector3.zero);
		m_centralSystems.AddComponent<UniqueSaveIDManager>();
		m_clock = m_centralSystems.AddComponent<PPClock>();
		m_moralitySystem = m_centralSystems.AddComponent<MoralitySystem>();
		m_achievementsManager = m_centralSystems.AddComponent<PPAchievementsManager>();
		m_difficultyManager = m_centralSystems.AddComponent<DifficultyLevelManager>();
		m_centralSystems.AddComponent<PPObjectManager>();
		m_centralSystems.AddComponent<PPStrings>();
		m_paVoiceManager = m_centralSystems.AddComponent<BTVoiceManager>();
		m_alarmSystem = m_centralSystems.AddComponent<AlarmSystem>();
		m_paTree = m_centralSystems.AddComponent<BehaviorTree>();
		m_paPlayer = new BTPAVBasicPlayer();
		// The PA player's minimum and maximum delay between core lines are both 1.0, which leaves
		// no spread between them. It gets one start line and two core lines.
		m_paPlayer.m_playDialogInOrder = true;
		m_paPlayer.m_delayBtwnCoreDlgMin = 1.0f;
		m_paPlayer.m_delayBtwnCoreDlgMax = 1.0f;
		m_paPlayer.m_startDialog = new AudioClip[] { Clip("PA_Welcome", 2.0f) };
		m_paPlayer.m_coreDialog = new AudioClip[] { Clip("PA_StayCalm", 3.0f), Clip("PA_ReportStrangers", 2.0f) };
		m_paTree.m_task = m_paPlayer;

		// The enemy template sits at y = -100, away from the play area, and is stored in the alarm
		// system's m_spawnedEnemyPrefab field.
		m_enemyPrefab = Make("AlarmEnemy", "Untagged", new Vector3(0, -100, 0));
		AddNPCComponents(m_enemyPrefab);
		m_alarmSystem.m_spawnedEnemyPrefab = m_enemyPrefab;

		m_npc = Make("Scooter", "Untagged", new Vector3(0, 0, 8));
		m_npcCore = AddNPCComponents(m_npc);
		// AddNPCComponents returns only the core, so the voice manager it added is fetched back
		// here to set the speaker's name.
		m_npcVoiceManager = m_npc.GetComponent<BTVoiceManager>();
		m_npcVoiceManager.m_npcNameEnum = NPCName.Scooter;
		m_npcTree = m_npc.AddComponent<BehaviorTree>();
		BTPAVBasicPlayer npcVoice = new BTPAVBasicPlayer();
		npcVoice.m_playOnPA = false;
		npcVoice.m_playOneLineOnly = true;
		npcVoice.m_coreDialog = new AudioClip[] { Clip("Scooter_LetMeOut", 2.0f) };
		m_npcTree.m_task = npcVoice;

		// The cage shares the NPC's position (0, 0, 8) and holds it through m_capturedAI. The lid
		// sits 2 units higher and is parented to the cage, so it moves with it.
		GameObject cage = Make("Cage", "Untagged", new Vector3(0, 0, 8));
		m_cage = cage.AddComponent<InteractiveCage>();
		cage.AddComponent<AudioSource>();
		m_cage.m_scriptToTrigger = cage.AddComponent<ScriptTrigger>();
		m_cageLid = Make("CageLid", "Untagged", new Vector3(0, 2, 8));
		m_cageLid.transform.parent = cage.transform;
		m_cageLid.AddComponent<Collider>();
		m_cage.m_lidObject = m_cageLid.transform;
		m_cage.m_lidRotationDegrees = 90.0f;
		m_cage.m_lidRotationTime = 1.0f;
		m_cage.m_delayBeforeRotation = 0.5f;
		m_cage.m_preOpenSound = Clip("CageUnlock", 0.5f);
		m_cage.m_openSound = Clip("CageOpen", 1.0f);
		m_cage.m_closeSound = Clip("CageClose", 1.0f);
		m_cage.m_capturedAI = m_npcCore;

		GameObject radio = Make("Radio", "Untagged", new Vector3(3, 1, 0));
		m_radio = radio.AddComponent<PersonalRadio>();
		radio.AddComponent<AudioSource>().clip = Clip("RadioSong", 180.0f);
		m_radio.m_soundObject = Make("RadioSoundEmitter", "Untagged", new Vector3(3, 1, 0));

		// The order matters for the Awake lookups. GameController comes before CentralSystems,
		// whose PPAchievementsManager looks up the GameController tag. The NPCs come after
		// CentralSystems, because BTEnemyCore and BTVoiceManager look up that tag for its PPClock.
		// The list holds 20 objects.
		List<GameObject> wakeOrder = new List<GameObject> { m_player, m_gameController, hud, spawnController };
		wakeOrder.AddRange(m_sirens);
		wakeOrder.AddRange(m_alarmBoxes);
		wakeOrder.AddRange(m_alarmSpawns);
		wakeOrder.AddRange(new GameObject[] { m_centralSystems, m_enemyPrefab, m_npc, cage, m_cageLid, radio, m_radio.m_soundObject });

		if (configure != null)
		{
			configure(this);
		}

		EngineLoop.LoadScene(wakeOrder);
		// Save IDs as the editor hands them out, in the same order for every build of the level.
		foreach (GameObject obj in wakeOrder)
		{
			// Provided the lookup finds this level's new manager, IDs follow list order from 1:
			// the player gets 1, CentralSystems 14 and the radio's sound emitter 20. If no manager
			// is found, every call gives -1.
			UniqueSaveIDManager.GetUniqueSaveID(obj);
		}
	}

	public void Play(float seconds, float frameTime = 0.1f)
	{
		// The frame count is seconds / frameTime rounded to a whole number. Play(2) runs 20 frames
		// of 0.1 s, while Play(1.04) runs 10 frames and advances 1.0 s rather than 1.04.
		for (int frame = 0; frame < Math.Round(seconds / frameTime); frame++)
		{
			EngineLoop.PlayFrame(frameTime);
		}
	}

	public static AudioClip Clip(string name, float seconds)
	{
		// Makes a mono clip at 1000 samples per second, so the sample count equals the
		// milliseconds: Clip("CageUnlock", 0.5f) has 500 samples and lasts 0.5 s.
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	static BTEnemyCore AddNPCComponents(GameObject npc)
	{
		// Every NPC, the enemy template included, gets a core, a voice manager, sight and an
		// AudioSource. The core's PlayDialogOnMe relies on that AudioSource.
		BTEnemyCore core = npc.AddComponent<BTEnemyCore>();
		npc.AddComponent<BTVoiceManager>();
		npc.AddComponent<BTEnemySight>();
		npc.AddComponent<AudioSource>();
		return core;
	}

	static GameObject Make(string name, string tag, Vector3 position)
	{
		GameObject obj = new GameObject(name);
		obj.SetActive(false);
		// The tag is what the Awake methods search for (Player, GameController, CentralSystems),
		// so it has to be set before the scene loads.
		obj.tag = tag;
		obj.transform.position = position;
		return obj;
	}
}
