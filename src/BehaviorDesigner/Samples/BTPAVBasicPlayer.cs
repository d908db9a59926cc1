using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Samples
{
	/// <summary>
	/// Behavior tree action that plays voice lines on the PA or through the character, spacing them
	/// by a random delay and picking morality-specific lines. It runs until a lifetime, one-line or
	/// all-played exit condition is met.
	/// </summary>
	[TaskCategory("WN PA Voice")]
	[TaskDescription("Voice Over from PA Default Case")]
	public class BTPAVBasicPlayer : BehaviorDesigner.Runtime.Tasks.Action
	{
		private static bool debugPAVNBasicPlayer = true;  
	
		/// <summary>
		/// Seconds this task may run, measured on the game clock. A value of -1 means it has no
		/// time limit.
		/// </summary>
		public float m_playerLifetime = -1;
	
		/// <summary>
		/// When false, the line list is shuffled on setup and shuffled again on every wrap-around.
		/// </summary>
		public bool m_playDialogInOrder;
		public bool m_playOneLineOnly;
		public bool m_endWhenAllDialogPlayed;

		public bool m_changeConvStateWhenAllDialogPlayed;

		public bool m_playOnPA = true;

		public bool m_triggerScriptOnStart;
		public bool m_triggerScriptOnEnd;

		public bool m_dontPausePADialog;

		public bool m_includeSpecialDialogLines;
	
		public AudioClip[] m_startDialog; 
	
		public bool m_delayBeforeFirstDialog;
		public bool m_useGlobalDialogLines;
		public bool m_clearPreviousDialogLines = true;
		public float m_delayBtwnCoreDlgMin = 5.0f;
		public float m_delayBtwnCoreDlgMax = 10.0f;
	
		public bool m_addDialogOnceOnly;
		/// <summary>
		/// Stays set across restarts of this task, so with m_addDialogOnceOnly the list is built
		/// only on the first run.
		/// </summary>
		bool m_dialogAlreadyAdded = false;
		public AudioClip[] m_coreDialog; 
	
		public AudioClip[] m_lightMoralityDialog; 
		public bool m_triggerScriptLightEnd;
		public AudioClip[] m_darkMoralityDialog; 
		public bool m_triggerScriptDarkEnd;
		public AudioClip[] m_mixedMoralityDialog; 
		public bool m_triggerScriptMixedEnd;
	
		public AudioClip[] m_isaacDarkRebeccaLightDialog; 
		public AudioClip[] m_isaacLightRebeccaDarkDialog; 
		public AudioClip[] m_isaacLightMoralityDialog; 
		public AudioClip[] m_isaacDarkMoralityDialog; 
		public AudioClip[] m_rebeccaLightMoralityDialog; 
		public AudioClip[] m_rebeccaDarkMoralityDialog; 

		public AudioClip[] m_concludingDialog;
		/// <summary>
		/// Cleared on every timed or scripted exit, so OnEnd plays a goodbye clip only when the
		/// task is stopped from outside.
		/// </summary>
		private bool 	m_playConcludingDialog = true;

		//Timers
		float m_playerLifetimeTimer;
		float m_coreDialogPlaytime;

		/// <summary>
		/// Index into the line list. A value of -1 means the list has not been built yet, and
		/// OnUpdate builds it on the next tick.
		/// </summary>
		int mv_localCurrentVoice = -1;		//Not needed if using global dialog lines.

		AlarmSystem m_alarmSystem;
		MoralitySystem m_moralitySystem;
		BTVoiceManager m_voiceManager;
		PPClock m_clock;
		BTEnemyCore m_enemyCore;
	
		//Created at runtime
	
		[HideInInspector]  public DebugCheats m_debugCheats;
	
		//created at runtime
		bool mv_allDialogPlayedWeShouldExit;
		List<AudioClip> mv_myDialogLinesInPlayOrder;

		public override void OnAwake() 
		{
			m_alarmSystem = GetComponent<AlarmSystem>();
			GameObject centralSystems = GameObject.FindGameObjectWithTag ("CentralSystems");
			m_moralitySystem = centralSystems.GetComponent<MoralitySystem>();
			m_clock = centralSystems.GetComponent<PPClock>();
			m_enemyCore = GetComponent<BTEnemyCore>();
			m_voiceManager = GetComponent<BTVoiceManager>();

			mv_allDialogPlayedWeShouldExit = false;
		
			mv_localCurrentVoice = -1;
		
			if(m_useGlobalDialogLines)
			{
				// Shares the voice manager's list by reference, so clearing, adding and shuffling
				// here also change what other tasks see.
				mv_myDialogLinesInPlayOrder = m_voiceManager.mv_dialogLinesInPlayOrder;
			}
			else
			{
				// add to list
				mv_myDialogLinesInPlayOrder = new List<AudioClip>();
			}
			m_playConcludingDialog = true;

		}

		public override void OnStart()
		{
			GameObject gameController = GameObject.FindGameObjectWithTag ("GameController");
			m_debugCheats = gameController.GetComponent<DebugCheats>();

			// A restart by the tree begins a new run: no exit pending, the lines from the start,
			// and a goodbye clip again when stopped from outside.
			mv_allDialogPlayedWeShouldExit = false;
			mv_localCurrentVoice = -1;
			m_playConcludingDialog = true;
		
			if(m_playerLifetime != -1)
			{
				// This is an absolute deadline on the game clock. For example, a lifetime of 30 at
				// clock time 100 gives a deadline of 130.
				m_playerLifetimeTimer = m_playerLifetime + m_clock.time;
			}
			else
			{
				m_playerLifetimeTimer = -1;
			}

			//play any starting dialog
			// also choose one randomly - all these dialogs should be the same, just extra hello options.
			if(m_startDialog.Length > 0)
			{
				// Start clips can be swapped for each other, so one is picked at random. The core
				// lines then wait for this clip's length plus a random delay.
				AudioClip selectedClip = m_startDialog[RandomPP.Range(0, m_startDialog.Length)];
			
				PlayVoice(	selectedClip,
									RandomPP.Range(m_delayBtwnCoreDlgMin, m_delayBtwnCoreDlgMax),
									null);
			}
		
			else 
			{
				// Waits for any voice still playing from another task, and never schedules a line
				// earlier than the current time.
				m_coreDialogPlaytime = Mathf.Max(m_voiceManager.mv_currentVoiceEndTime, m_clock.time);
			
				if(m_delayBeforeFirstDialog)
				{
					m_coreDialogPlaytime+=RandomPP.Range(m_delayBtwnCoreDlgMin, m_delayBtwnCoreDlgMax);
				}
			}
	
			TriggerStartingScripts();
		
		}
	
		void SetUpRandomVoices()
		{
			// Without the once-only option, the list is rebuilt every time this runs. With it, the
			// list is rebuilt only the first time.
			if( (m_addDialogOnceOnly == false) || m_dialogAlreadyAdded==false)
			{
				m_dialogAlreadyAdded = true;
			
				// clear if settings call for it
				if(m_clearPreviousDialogLines==true)
				{
					m_voiceManager.ClearDialogLines(mv_myDialogLinesInPlayOrder);
				}
			
				//we always add core dialog
				m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_coreDialog);
			
				//add light moral dialog
				if(m_lightMoralityDialog != null && m_moralitySystem.BothPreachersLight()==true)
				{
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_lightMoralityDialog);
				}
			
				//add dark moral dialog
				if(m_darkMoralityDialog != null && m_moralitySystem.BothPreachersDark()==true)
				{
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_darkMoralityDialog);
				}
			
				//add mixed moral dialog
				if(m_mixedMoralityDialog != null && m_moralitySystem.PreachersMixed()==true)
				{
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_mixedMoralityDialog);
				}
			
	//------------------------------- extra switches
				//add Isaac Dark / Rebecca Light moral dialog
				if(m_isaacDarkRebeccaLightDialog != null && m_moralitySystem.mv_moralityIsaac == ePreacherMorality.Dark && m_moralitySystem.mv_moralityRebecca == ePreacherMorality.Light)
				{
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_isaacDarkRebeccaLightDialog);
				}
			
				//add Isaac Light / Rebecca Dark moral dialog
				if(m_isaacLightRebeccaDarkDialog != null && m_moralitySystem.mv_moralityIsaac == ePreacherMorality.Light && m_moralitySystem.mv_moralityRebecca == ePreacherMorality.Dark)
				{
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_isaacLightRebeccaDarkDialog);
				}
			
				//add Isaac Light moral dialog
				if(m_isaacLightMoralityDialog != null && m_moralitySystem.mv_moralityIsaac == ePreacherMorality.Light)
				{
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_isaacLightMoralityDialog);
				}
			
				//add Isaac Dark moral dialog
				if(m_isaacDarkMoralityDialog != null && m_moralitySystem.mv_moralityIsaac == ePreacherMorality.Dark)
				{
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_isaacDarkMoralityDialog);
				}
			
				//add Rebecca Light moral dialog
				if(m_rebeccaLightMoralityDialog != null && m_moralitySystem.mv_moralityRebecca == ePreacherMorality.Light)
				{
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_rebeccaLightMoralityDialog);
				}
			
				//add Rebecca Dark moral dialog
				if(m_rebeccaDarkMoralityDialog != null && m_moralitySystem.mv_moralityRebecca == ePreacherMorality.Dark)
				{
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_rebeccaDarkMoralityDialog);
				}

				//if not playing dialog in order, shuffle it
				if(m_playDialogInOrder == false)
				{
					RandomPP.ShuffleDialogLinesList(mv_myDialogLinesInPlayOrder);
				}
			
			}
		
		}
	

		bool HaveAnyDialogToPlay()
		{
			// This reads Length on each array, so every array listed here must be assigned even
			// when it is empty.
			return ( (mv_myDialogLinesInPlayOrder.Count > 0) || 
					m_coreDialog.Length > 0 ||
					m_lightMoralityDialog.Length > 0 ||
					m_darkMoralityDialog.Length > 0 || 
					m_mixedMoralityDialog.Length > 0 || 
					m_isaacDarkRebeccaLightDialog.Length > 0 || 
					m_isaacLightRebeccaDarkDialog.Length > 0 || 
					m_isaacLightMoralityDialog.Length > 0 || 
					m_isaacDarkMoralityDialog.Length > 0 || 
					m_rebeccaLightMoralityDialog.Length  > 0 || 
					m_rebeccaDarkMoralityDialog.Length > 0  );
		
		}
		
		int CurrentVoice()
		{
			if(m_useGlobalDialogLines)
			{
				return(m_voiceManager.mv_currentVoiceIndex);
			}
			else
			{
				return(mv_localCurrentVoice);
			}
		}
		
		
		void SetCurrentVoice(int newIndex)
		{
			if(m_useGlobalDialogLines)
			{
				m_voiceManager.mv_currentVoiceIndex = newIndex;
			}
			else
			{
				mv_localCurrentVoice = newIndex;
			}
		}

		
		void IncrementCurrentVoice()
		{
			if(m_useGlobalDialogLines)
			{
				m_voiceManager.mv_currentVoiceIndex+=1;
			}
			else
			{
				mv_localCurrentVoice+=1;
			}
		}


		public override TaskStatus OnUpdate()
		{
			//dont play dialog if we have nothing to play
			if( HaveAnyDialogToPlay() )
			{
				//if we are past our last line, start from the beginning
				if(CurrentVoice() >= mv_myDialogLinesInPlayOrder.Count)
				{
					//if we want to stop talking once we reached the end of our dialog - inform we just played all our dialog
					if(m_endWhenAllDialogPlayed)
					{
						// The index stays past the end here, so the exit checks below will see
						// this flag when the line is next due.
						mv_allDialogPlayedWeShouldExit = true;
					}
					else
					{
						if(m_changeConvStateWhenAllDialogPlayed)
						{
							m_voiceManager.ChangeConversationState(eConversationState.Spoke);
						}
						//if we aren't supposed to play in order, reshuffle our dialog list once we've played all lines
						if(m_playDialogInOrder == false)
						{
							RandomPP.ShuffleDialogLinesList(mv_myDialogLinesInPlayOrder);
						}

						//if we should keep going, go back to the start
						SetCurrentVoice(0);
					}
				}
				//if we are starting talking, create our dialog list
				else if (CurrentVoice() == -1)
				{
					SetUpRandomVoices();
					SetCurrentVoice(0);
				}
			
			}

			//only play when we are set to do so.
			if((m_coreDialogPlaytime < m_clock.time && !DialogPaused()) || m_debugCheats.m_playNextDialogNow)
			{
				m_debugCheats.m_playNextDialogNow = false;

				//if we have a timeout on our dialog, check here
				if(m_playerLifetimeTimer != -1 && m_playerLifetimeTimer < m_clock.time)
				{
					m_playConcludingDialog = false;
					TriggerConcludingScripts();
					return TaskStatus.Success;
				}
			
				//if we should only play one rolled line, exit once we are set
				if(m_playOneLineOnly && mv_allDialogPlayedWeShouldExit==true)
				{
					m_playConcludingDialog = false;
					TriggerConcludingScripts();
					m_voiceManager.ChangeConversationState(eConversationState.Spoke);
					return TaskStatus.Success;
				}

				//if we should only finish only when all dialog sequences played, check here.
				if(m_endWhenAllDialogPlayed && mv_allDialogPlayedWeShouldExit==true)
				{
					m_playConcludingDialog = false;
					TriggerConcludingScripts();
					m_voiceManager.ChangeConversationState(eConversationState.Spoke);
					return TaskStatus.Success;
				}
			
				//If we are looking for special dialog, play it first
				if(m_includeSpecialDialogLines && m_voiceManager.mv_specialLineOfDialog!=null)
				{
					if(!m_voiceManager.mv_specialDialogIsMusic || m_voiceManager.mv_specialDialogMusicClearedToPlay)
					{
						float timeToWaitTillNextDialog = RandomPP.Range(m_delayBtwnCoreDlgMin, m_delayBtwnCoreDlgMax);
				
						PlayVoice(	m_voiceManager.mv_specialLineOfDialog, 
										timeToWaitTillNextDialog,
										m_voiceManager.mv_specialLineOfDialogTags);
				
						// Cleared so the special line plays only once.
						m_voiceManager.mv_specialLineOfDialog = null; 
						return TaskStatus.Running;
					}
				}
				//otherwise play normally
				if(mv_myDialogLinesInPlayOrder.Count>0)
				{
			
					float timeToWaitTillNextDialog = RandomPP.Range(m_delayBtwnCoreDlgMin, m_delayBtwnCoreDlgMax);

					// Logs the whole line list each time a character line plays, for debugging.
					if(debugPAVNBasicPlayer && m_playOnPA==false)
					{
						Debug.Log("---------------------------  Line count "+mv_myDialogLinesInPlayOrder.Count+" current line "+CurrentVoice());
						for(int i = 0; i <mv_myDialogLinesInPlayOrder.Count; i++)
						{
							Debug.Log("Line"+i+" "+mv_myDialogLinesInPlayOrder[i].name);
						}
					}

					// CurrentVoice must be inside the list range here. Past the last line, the index
					// goes back to the start, or with m_endWhenAllDialogPlayed the exit flag stops
					// the task before this point.
					PlayVoice(	mv_myDialogLinesInPlayOrder[CurrentVoice()], 
									timeToWaitTillNextDialog,
									null);
			
					IncrementCurrentVoice();

					// The task exits on the next due tick, after the delay that follows this line.
					if(m_playOneLineOnly==true)
					{
						mv_allDialogPlayedWeShouldExit = true;
					}
				}
			}

			return TaskStatus.Running;
		}
	
		bool DialogPaused()
		{
			// Pausing only applies to PA playback. Character voices ignore the alarm system's
			// pause.
			return(m_playOnPA && !m_dontPausePADialog && m_alarmSystem.PADialogPaused());
		}
	
		void TriggerStartingScripts()
		{
			if(m_triggerScriptOnStart && m_voiceManager.m_scriptDialogTriggered!=null)
			{
				m_voiceManager.m_scriptDialogTriggered.RequestSetOffTrigger();
			}
		}
	
		void TriggerConcludingScripts()
		{
			bool bothDarkMoral = m_moralitySystem.BothPreachersDark();
			bool bothLightMoral = m_moralitySystem.BothPreachersLight();
			bool preachersMixedMoral = m_moralitySystem.PreachersMixed();

			//if an always set, or if a set is active for any situation
			if(		m_triggerScriptOnEnd || 
					(m_triggerScriptDarkEnd && bothDarkMoral) ||
					(m_triggerScriptLightEnd && bothLightMoral) ||
					(m_triggerScriptMixedEnd && preachersMixedMoral)
				)
			{
				if(m_voiceManager.m_scriptDialogTriggered!=null)
				{
					m_voiceManager.m_scriptDialogTriggered.RequestSetOffTrigger();
				}
			}
		}
	
		void PlayVoice(AudioClip clipToPlay, float delayUntilNextVoice, string[] clipToPlayTags=null)
		{
			if(m_playOnPA)
			{
				m_alarmSystem.PlayPAVoice(clipToPlay, clipToPlayTags);
			}
			else
			{
				PlayHumanVoice(clipToPlay, delayUntilNextVoice);
			}

			// The end time is stored on the shared voice manager, so other tasks sequence their
			// lines after this one. This reads clipToPlay.length, so the clip must not be null.
			m_voiceManager.mv_currentVoiceEndTime = m_clock.time + clipToPlay.length;
			// Next due time is end of clip plus the delay. For example, a 4 s clip at time 100
			// with a 6 s delay gives a due time of 110.
			m_coreDialogPlaytime = m_voiceManager.mv_currentVoiceEndTime + delayUntilNextVoice;
		}

		void PlayHumanVoice(AudioClip clipToPlay, float delayUntilNextVoice)
		{

			if(clipToPlay!=null)
			{
				if(m_enemyCore != null)
				{
					m_enemyCore.PlayDialogOnMe(clipToPlay, 1.0f);
				}
				else
				{
					Debug.LogError("Enemy core is null????");
				}
			}

		}
		

		public override void OnEnd()
		{
			//play any concluding dialog
			// also choose one randomly - all these dialogs should be the same, just extra bye options.
			if(m_playConcludingDialog && m_concludingDialog.Length > 0)
			{
				AudioClip selectedClip = m_concludingDialog[RandomPP.Range(0, m_concludingDialog.Length)];
			
				PlayVoice(	selectedClip,
					0.0f,
					null);
			}
		}
	
		public override void OnReset()
		{

		}
	}
}
