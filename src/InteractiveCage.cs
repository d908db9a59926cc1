/*
 * A usable cage whose lid turns open or shut over time and which can hold a captured guard or
 * body, and flag the player as caged. UseObject toggles the lid through OpenCloseCage, which sets
 * a start and done time and turns off collision between player and lid. Update then steps
 * RotateCageDoor each frame and calls FinishOpeningLid once the done time passes; that restores
 * collision, releases the captive after an open and frees a caged player. The secondary use
 * stashes a carried body, retrieves an unconscious or dead captive, or talks to a conscious one.
 * Open state, enabled state and captive are saved and restored through the Serializer.
 */
using UnityEngine;

public class InteractiveCage : UsableObject, ISaveDataContainer 
{
	[Header("INTERACTIVE CAGE")]
	public bool m_enabledAtStart = true;
	public bool m_startOpen = false;
	/// <summary>
	/// Captive placed in the editor; Start hands it to StartWithCapturedAI unless the game is
	/// loading from a save.
	/// </summary>
	public BTEnemyCore m_capturedAI = null;

	// -------------------------------------
	//	Lid setup
	// -------------------------------------
	[Header("Lid Setup")]
	public Transform m_lidObject;
	/// <summary>
	/// Full angle the lid turns when opening; a close turns the same angle back the other way.
	/// </summary>
	public float m_lidRotationDegrees; 
	public float m_lidRotationTime = 1.0f;
	/// <summary>
	/// Wait between an open request and the lid starting to turn; closes ignore it.
	/// </summary>
	public float m_delayBeforeRotation;
	public bool m_audioOnOpen = false;
	public eRotationAxis m_lidRotationAxis;

	/// <summary>
	/// While set, PlayMyAudio plays nothing.
	/// </summary>
	private bool m_audioDisabled = false;
	private float mv_lidRotationDoneTime;
	private float mv_lidRotationStartTime;
	/// <summary>
	/// Reset by each OpenCloseCage so the open or close sound plays only on the first step of a
	/// move.
	/// </summary>
	private bool mv_lidRotated = false;
	/// <summary>
	/// Degrees turned so far in the current move, counted toward m_lidRotationDegrees whatever the
	/// direction; RotateCageDoor uses it to clamp the last step.
	/// </summary>
	private float mv_lidRotatedDegrees;
	private bool mv_closingLid = false;
	/// <summary>
	/// False while a move is in progress, and until Start runs; OpenCloseCage ignores requests
	/// while it is false.
	/// </summary>
	private bool mv_lidMovedFully = false;

	// -------------------------------------
	//	Audio
	// -------------------------------------
	public AudioClip 	m_preOpenSound;
	public AudioClip 	m_openSound;
	public AudioClip 	m_closeSound;

	// -------------------------------------
	//	Animation
	// -------------------------------------
	public eUsageAnimation m_closeAnimation;

	// -------------------------------------
	private bool mv_cageOpen;
	private bool mv_enabled;
	private BTEnemyCore mv_currentCapturedAI = null;
	private bool mv_hasPlayerCaptured = false;
	/// <summary>
	/// Clock time at which Update closes the cage after a stash, or -1 when no close is pending.
	/// </summary>
	private float mv_laterTimeToCloseCage;

	// -------------------------------------
	private DebugCheats m_debugCheats;
	private PPAchievementsManager m_achievementsManager;

	// --------------------------------------------------------------------------------------------------------
	protected override void Awake ()
	{
		// The scene must hold objects tagged GameController and CentralSystems, or these lookups
		// fail with a null reference.
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
		m_debugCheats			  = gameController.GetComponent<DebugCheats>();

		GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");
		m_achievementsManager	  = centralSystems.GetComponent<PPAchievementsManager>();

		mv_cageOpen = false;
		mv_closingLid = false;
		mv_enabled = m_enabledAtStart;

		mv_laterTimeToCloseCage = -1;

		base.Awake();
	}

	// --------------------------------------------------------------------------------------------------------
	public void StartWithCapturedAI(BTEnemyCore capturedAI)
	{
		mv_currentCapturedAI = capturedAI;
		mv_currentCapturedAI.SetCaptured(true);
	}

	// --------------------------------------------------------------------------------------------------------
	void Start() 
	{
		mv_lidMovedFully = true;

		// Loading from a save skips the start-open and captive setup, so RestoreFromSave decides
		// both.
		if (!m_debugCheats.LoadingFromASave())
		{
			if (m_startOpen)
			{
				// A cage that starts open turns its lid silently; FinishOpeningLid turns audio
				// back on when that first move ends.
				m_audioDisabled = true;
				UseObject();
			}
			
			if (m_capturedAI != null)
			{
				StartWithCapturedAI(m_capturedAI);
			}
		}
	}

	// --------------------------------------------------------------------------------------------------------
	protected override void Update() 
	{
		base.Update();

		// Nothing turns during an open delay, since the clock is then still before the start time.
		if (!mv_lidMovedFully )
		{
			if ( mv_lidRotationDoneTime > m_clock.time && m_clock.time >= mv_lidRotationStartTime )
			{
				RotateCageDoor(false);
			}
			else if ( m_clock.time >= mv_lidRotationDoneTime )
			{
				// Once the done time passes the lid makes up any shortfall and stops at the
				// configured degrees.
				RotateCageDoor(false);
				FinishOpeningLid();
			}
		}

		// This check runs after the lid block, so in the frame a pending close fires, the open has
		// already finished and OpenCloseCage accepts the close.
		if ( mv_laterTimeToCloseCage != -1 &&  m_clock.time > mv_laterTimeToCloseCage )
		{
			mv_laterTimeToCloseCage = -1;
			OpenCloseCage(false);
		}
	}

	// --------------------------------------------------------------------------------------------------------
	private bool HasCapturedAI()
	{
		return (mv_currentCapturedAI != null);
	}

	// --------------------------------------------------------------------------------------------------------
	private void FinishOpeningLid()
	{
		mv_lidMovedFully = true;
		m_audioDisabled = false;
		Physics.IgnoreCollision(m_playerMovement.GetComponent<Collider>(), m_lidObject.GetComponent<Collider>(), false);

		// Only an opening lid releases its captive; closing keeps the body or guard inside, and so
		// does the open that a stash starts with its close pending.
		if ( mv_cageOpen && mv_currentCapturedAI != null && mv_laterTimeToCloseCage == -1 )
		{
			// Only a conscious captive counts toward the freeing achievements, and Scooter has an
			// achievement of its own.
			if (!mv_currentCapturedAI.IsUnconsciousOrDead())
			{
				BTVoiceManager capturedAIVoice = mv_currentCapturedAI.GetComponent<BTVoiceManager>();
				if (capturedAIVoice != null && capturedAIVoice.m_npcNameEnum == NPCName.Scooter)
				{
					m_achievementsManager.AchievementTypeCompleted( eAchievementStats.ScooterFreedFromCage );
				}
				else
				{
					m_achievementsManager.RecordNPCFreedFromCage();
				}
			}

			mv_currentCapturedAI.SetCaptured(false);
			mv_currentCapturedAI = null;
		}

		// Runs after closes as well as opens, so a caged player is freed whenever any move
		// finishes.
		FreePlayer();
	}

	// --------------------------------------------------------------------------------------------------------
	private void RotateCageDoor( bool rotateToEnd = false )
	{
		if (m_lidObject != null)
		{
			// Per-frame step is the share of the total time that passed times the total angle,
			// e.g. 90 degrees over 1 second at 0.02 s per frame turns 1.8 degrees; no step goes past
			// the total, and the step at the done time makes up what is left.
			float amountToRotate = (m_clock.deltaTime/m_lidRotationTime) * m_lidRotationDegrees;
			// A zero rotation time still works: the done time equals the start time, so the clamp
			// replaces the divided step with the remaining angle.
			if ( m_clock.time >= mv_lidRotationDoneTime || System.Math.Abs(mv_lidRotatedDegrees + amountToRotate) > System.Math.Abs(m_lidRotationDegrees) )
				amountToRotate = m_lidRotationDegrees - mv_lidRotatedDegrees;
			mv_lidRotatedDegrees += amountToRotate;

			// rotateToEnd, used by RestoreFromSave, turns the lid by the whole angle in one call
			// and plays no sound.
			if ( rotateToEnd )
				amountToRotate = m_lidRotationDegrees;

			if ( mv_closingLid )
			{
				// Reversing the sign makes a close undo an open, e.g. a 90 degree open is taken
				// back by a total of -90.
				amountToRotate = -amountToRotate;
			}

			Vector3 rotationAxis;
			// Any axis value other than UpY and ForwardZ turns the lid about its right axis.
			switch (m_lidRotationAxis)
			{
				case eRotationAxis.UpY:
				{
					rotationAxis = m_lidObject.up;
				}
				break;
				case eRotationAxis.ForwardZ:
				{
					rotationAxis = m_lidObject.forward; 
				}
				break;
				default:
				{
					rotationAxis = m_lidObject.right; 
				}
				break;
			}

			// Turning about its own position spins the lid in place around its pivot.
			m_lidObject.RotateAround( m_lidObject.position, rotationAxis, amountToRotate );
		}

		if ( !mv_lidRotated )
		{
			if ( !rotateToEnd )
			{
				if ( mv_closingLid )
				{
					PlayMyAudio( m_closeSound );
				}
				else
				{
					PlayMyAudio( m_openSound );
				}
			}

			mv_lidRotated = true;
		}
	}

	// --------------------------------------------------------------------------------------------------------
	private void PlayMyAudio( AudioClip clipToPlay )
	{
		if ( !m_audioDisabled && clipToPlay )
		{
			// Each sound swaps the clip on the cage's single AudioSource and restarts it, which
			// cuts off any sound still playing.
			AudioSource temp_audioSource = GetComponent<AudioSource>();

			if ( temp_audioSource )
			{
				temp_audioSource.clip = clipToPlay;
				temp_audioSource.Play();
			}
		}
	}

	// --------------------------------------------------------------------------------------------------------
	public override void EnableObject()
	{
		mv_enabled = true;
	}

	// --------------------------------------------------------------------------------------------------------
	public void OpenCloseCage( bool doOpen )
	{
		// Requests that arrive while the lid is still moving are ignored.
		if ( mv_lidMovedFully )
		{
			mv_lidRotationStartTime = m_clock.time;
			if ( doOpen )
			{
				// Example: at time 10 with a delay of 0.5 and a rotation time of 1, an open starts
				// turning at 10.5 and is done at 11.5, while a close starts at 10 and is done at
				// 11.
				mv_lidRotationStartTime += m_delayBeforeRotation;
			}
			mv_lidRotationDoneTime  = mv_lidRotationStartTime + m_lidRotationTime;

			mv_closingLid = !doOpen;
			mv_lidRotated = false;
			mv_lidRotatedDegrees = 0;

			// With a delay, an open only plays the pre-open sound now, and Update starts turning
			// once the start time is reached.
			if ( m_delayBeforeRotation == 0 || !doOpen)
			{
				RotateCageDoor();
			}
			else if ( !m_audioDisabled )
			{
				PlayMyAudio( m_preOpenSound );
			}

			// The open flag changes when the request is made, not when the lid finishes, so
			// GetUseType and GetUsageAnimation already show the new state.
			mv_cageOpen = doOpen;
			mv_lidMovedFully = false;
			
			// Keeps the moving lid from pushing the player; FinishOpeningLid turns collision back
			// on.
			Physics.IgnoreCollision(m_playerMovement.GetComponent<Collider>(), m_lidObject.GetComponent<Collider>());
		}
	}

	// --------------------------------------------------------------------------------------------------------
	private void CloseCageLater()
	{
		// 0.1f means that we close the lid a little later than when we're reopening the lid
		//  there is a bug where it gets confused between the two.  
		mv_laterTimeToCloseCage = m_clock.time + m_delayBeforeRotation + m_lidRotationTime + 0.1f;
	}

	// --------------------------------------------------------------------------------------------------------
	override public void GetUseType( out ePlayerInteractTypeUse curPlayerInteractUse, out ePlayerInteractTypeNonLethal curPlayerInteractNonLethal, out ePlayerInteractTypeThird curPlayerInteractThird, out ePlayerInteractTypeLethal curPlayerInteractLethal )
	{
		curPlayerInteractUse = ePlayerInteractTypeUse.none;
		curPlayerInteractNonLethal = ePlayerInteractTypeNonLethal.none;
		curPlayerInteractThird = ePlayerInteractTypeThird.none;
		curPlayerInteractLethal = ePlayerInteractTypeLethal.none;
		
		// A disabled cage offers no interaction; EnableObject and RestoreFromSave are what change
		// the flag after Awake.
		if ( mv_enabled )
		{
			// Carrying a body hides the open and close prompt.
			if(!m_playerMovement.CarryingBody())
			{
				if( !mv_cageOpen )
				{
					curPlayerInteractUse = ePlayerInteractTypeUse.CageBreakOut;
				}
				else
				{
					curPlayerInteractUse = ePlayerInteractTypeUse.CageClose;
				}
			}

			// With a captive, the secondary prompt depends on what the player carries and on the
			// captive's state; a conscious guard who can't be talked to right now gives no prompt.
			if ( HasCapturedAI() )
			{
				BTVoiceManager capturedAIVoice = mv_currentCapturedAI.GetComponent<BTVoiceManager>();
				
				bool aiCanBetalkedTo = capturedAIVoice && capturedAIVoice.CanBeTalkedToRightNow();

				if( m_playerMovement.CarryingBody() )
				{
					curPlayerInteractNonLethal = ePlayerInteractTypeNonLethal.TrunkHasBodyAlready;
				}
				else if( mv_currentCapturedAI.IsUnconsciousOrDead() )
				{
					curPlayerInteractNonLethal = ePlayerInteractTypeNonLethal.RetrieveBody;
				}
				else if( aiCanBetalkedTo )
				{
					curPlayerInteractNonLethal = ePlayerInteractTypeNonLethal.Talk;
				}
			}
			else if ( m_playerMovement.CarryingBody() )
			{
				// Only an empty cage accepts a carried body.
				curPlayerInteractNonLethal = ePlayerInteractTypeNonLethal.StashBody;
			}
		}
	}

	// --------------------------------------------------------------------------------------------------------
	public void PutPlayerInCage()
	{
		mv_hasPlayerCaptured = true;
	}

	// --------------------------------------------------------------------------------------------------------
	public void FreePlayer()
	{
		if ( mv_hasPlayerCaptured )
		{
			mv_hasPlayerCaptured = false;
			m_playerHealth.FreePlayer();
		}
	}

	// --------------------------------------------------------------------------------------------------------
	public override eUsageAnimation GetUsageAnimation()
	{
		eUsageAnimation result;
		if ( mv_hasPlayerCaptured  )
		{
			result = eUsageAnimation.StandingNoOrient;
		}
		else if ( !mv_cageOpen )
		{
			result = m_closeAnimation;
		}
		else
		{
			result = base.GetUsageAnimation();
		}

		return result;
	}

	// --------------------------------------------------------------------------------------------------------
	public override bool UseObject()
	{
		bool returnValue = false;

		// The result is true in both branches, even when OpenCloseCage ignores the request because
		// the lid is still moving.
		if( !mv_cageOpen )
		{
			OpenCloseCage( true );
			returnValue = true;
		}
		else 
		{
			OpenCloseCage( false );
			returnValue = true;
		}
		
		base.UseObject();
		return returnValue;
	}

	// --------------------------------------------------------------------------------------------------------
	public override bool UseObjectSecondary()
	{
		bool returnValue = false;

		if (HasCapturedAI())
		{
			if (mv_currentCapturedAI.IsUnconsciousOrDead())
			{
				// The reference is cleared before the cage opens, so FinishOpeningLid finds no
				// captive when this open ends.
				m_playerMovement.PickupBody(mv_currentCapturedAI);
				mv_currentCapturedAI = null;
				returnValue = true;

				if(!mv_cageOpen)
				{
					OpenCloseCage( true );
				}
			}
			else
			{
				// A conscious captive is talked to, and the call returns false.
				m_playerCore.TalkToEnemy(mv_currentCapturedAI);
			}
		}
		else if ( m_playerMovement.CarryingBody() )
		{
			// The body is moved to the cage's own position and marked captured before the lid
			// moves.
			mv_currentCapturedAI = m_playerMovement.RemoveCarriedBody();
			mv_currentCapturedAI.transform.position = this.transform.position;
			mv_currentCapturedAI.SetCaptured(true);
			mv_currentCapturedAI.PlayerDrop();
			returnValue = true;

			if(mv_cageOpen)
			{
				OpenCloseCage( false );
			}
			else
			{
				OpenCloseCage( true );
				// A closed cage opens to take the body and shuts again afterwards; e.g. at time 10
				// with a delay of 0.5 and a rotation time of 1, the open ends at 11.5 and the
				// close fires in the first frame after 11.6.
				CloseCageLater();
			}
		}

		base.UseObject();
		return returnValue;
	}

	// --------------------------------------------------------------------------------------------------------
	protected override void InitAdditionalOptimizations()
	{
	}

	// --------------------------------------------------------------------------------------------------------
	protected override void PerformAdditionalOptimizations()
	{
	}

	// --------------------------------------------------------------------------------------------------------
	void OnDrawGizmosSelected()
	{
		// When the cage is selected in the editor, arrows point to its starting captive and to
		// m_scriptToTrigger.
		if (m_capturedAI != null)
		{
			MyGizmoHelper.DrawLineArrow(this.transform.position, m_capturedAI.transform.position);
		}
		
		if (m_scriptToTrigger != null)
		{
			MyGizmoHelper.DrawLineArrow(this.transform.position, m_scriptToTrigger.transform.position);
		}
	}

	// --------------------------------------------------------------------------------------------------------
	// INTERFACE METHODS
	// --------------------------------------------------------------------------------------------------------
	public T GetSaveData<T>() 
	{
    	// Packs the cage into InteractiveCageSaveData and lets the Serializer convert it to the
    	// requested type.
    	return Serializer.singleton.GetSerializedData<T>(CreateSaveData());
    }

    // --------------------------------------------------------------------------------------------------------
	protected InteractiveCageSaveData CreateSaveData()
	{
		return new InteractiveCageSaveData(mv_cageOpen, mv_enabled, mv_currentCapturedAI);
	}

	// --------------------------------------------------------------------------------------------------------
	// Restore variables
	public void RestoreFromSave<T>(T data)
	{
		InteractiveCageSaveData saveData = Serializer.singleton.GetDeserializedData<InteractiveCageSaveData, T>(data);
		// Data that does not convert to InteractiveCageSaveData is logged and ignored, leaving the
		// cage unchanged.
		if (saveData == null)
		{
			Debug.Log("SearchTrunk.RestoreFromSave: Error, save data passed in cannot cast to SearchTrunkSaveData.  Cannot restore. ");
			return;
		}
		
		try 
		{
			mv_cageOpen = saveData.m_cageOpen;
			if ( mv_cageOpen )
			{
				// An open cage snaps its lid straight to the full angle without sound.
				RotateCageDoor( true );
			}

			mv_enabled = saveData.m_enabled;

			// -1 means no captive; any other ID is looked up among the saved objects.
			if ( saveData.m_currentCapturedAIUniqueID != -1 )
			{
				GameObject capturedAI = UniqueSaveIDManager.GetGameObjectByID(saveData.m_currentCapturedAIUniqueID);
				mv_currentCapturedAI  = capturedAI.GetComponent<BTEnemyCore>();
			}
			else
			{
				mv_currentCapturedAI = null;
			}
		}
		catch (System.NullReferenceException e)
		{
			// A lookup that yields null ends up here; fields set before the failure keep their
			// restored values.
			Debug.Log("SearchTrunk.RestoreFromSave: Error, tried to restore but some data was null. " + e.Message);
		}
	}
}

// --------------------------------------------------------------------------------------------------------
// This class store variables that needed to be saved 
//  --> Your variables need to be public for both the class and the variables. 
//  --> You will also need to set the serailzable attribute for your class. 
// --------------------------------------------------------------------------------------------------------
[System.Serializable] 
public class InteractiveCageSaveData
{
	public bool m_cageOpen;
	public bool m_enabled;
	/// <summary>
	/// The captive is stored as its unique save ID rather than as a reference, and RestoreFromSave
	/// looks it up again.
	/// </summary>
	public int  m_currentCapturedAIUniqueID;

	public InteractiveCageSaveData(){}

	public InteractiveCageSaveData( bool cageOpen, bool currentlyEnabled, BTEnemyCore capturedAI )
	{
		m_cageOpen 					  = cageOpen;
		m_enabled 					  = currentlyEnabled;
		m_currentCapturedAIUniqueID   = UniqueSaveIDManager.GetUniequeSaveIDFromMonoBehavior( capturedAI );
	}
}
