/*
 * Per-speaker voice state that voice tasks read and write directly through the public fields. It
 * holds the lines queued to play, the current line's index and end time, a special line with its
 * tags, and the conversation and give-object states. Its only logic is the clock check in
 * CanBeTalkedToRightNow, which uses the PPClock that Awake takes from the object tagged
 * CentralSystems.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The voice and conversation state that the voice tasks of one speaker share.
/// </summary>
public class BTVoiceManager : MonoBehaviour
{
	public NPCName m_npcNameEnum;
	public ScriptTrigger m_scriptDialogTriggered;

	public List<AudioClip> mv_dialogLinesInPlayOrder = new List<AudioClip>();
	public float mv_currentVoiceEndTime;
	/// <summary>
	/// -1 points before the first entry of mv_dialogLinesInPlayOrder.
	/// </summary>
	public int mv_currentVoiceIndex = -1;

	public AudioClip mv_specialLineOfDialog;
	public string[] mv_specialLineOfDialogTags;
	public bool mv_specialDialogIsMusic;
	public bool mv_specialDialogMusicClearedToPlay;

	public bool mv_canBeAskedToFollowPlayer;
	public bool mv_canReceiveObjectsNow;

	public eConversationState mv_conversationState;
	public eGiveObjectState mv_gunGiveState;
	public eGiveObjectState mv_joinCultState;
	/// <summary>
	/// Fixed at three slots, so SetDesiredObjectState with an index outside 0 to 2 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public eGiveObjectState[] mv_desiredObjectStates = new eGiveObjectState[3];

	private PPClock m_clock;

	// --------------------------------------------------------------------------------------------------------
	void Awake()
	{
		GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");
		m_clock = centralSystems.GetComponent<PPClock>();
	}

	// --------------------------------------------------------------------------------------------------------
	public void SetDesiredObjectState(int index, eGiveObjectState state)
	{
		mv_desiredObjectStates[index] = state;
	}

	// --------------------------------------------------------------------------------------------------------
	public void ChangeConversationState(eConversationState state)
	{
		mv_conversationState = state;
		Debug.Log(gameObject.name + " conversation state: " + state);
	}

	// --------------------------------------------------------------------------------------------------------
	public void ClearDialogLines(List<AudioClip> lines)
	{
		// Acts on the list passed in, which need not be mv_dialogLinesInPlayOrder.
		lines.Clear();
	}

	// --------------------------------------------------------------------------------------------------------
	public void AddArrayToDialogLines(List<AudioClip> lines, AudioClip[] clips)
	{
		// Appends in array order after any lines already in the list; a null array throws
		// ArgumentNullException.
		lines.AddRange(clips);
	}

	// --------------------------------------------------------------------------------------------------------
	public bool CanBeTalkedToRightNow()
	{
		// Not while a voice line of its own is still playing.
		return (mv_currentVoiceEndTime <= m_clock.time);
	}
}
