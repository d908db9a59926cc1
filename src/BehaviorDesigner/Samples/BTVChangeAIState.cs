/*
 * Applies a one-off set of changes in OnStart to this AI's sight, to its voice manager and to the
 * player's inventory, then succeeds on the first update. Each option counts as unset at its
 * default enum value, so only fields moved away from the default change anything. Conversation
 * state instead uses count as its unset value.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Samples
{
	[TaskCategory("WN Voice")]
	[TaskDescription("Change various state options on the AI")]
	public class BTVChangeAIState : BehaviorDesigner.Runtime.Tasks.Action
	{
		public bool m_makeHostile;
	
		public eConversationState m_setConversationState = eConversationState.count;
	
		public bool m_enableFollowOption;
		public eLogicState mv_setCanReceiveObjects;
	
		public eGiveObjectState m_setReceiveObject0State;
		public eGiveObjectState m_setReceiveObject1State;
		public eGiveObjectState m_setReceiveObject2State;
	
		public eGiveObjectState m_setGunGiveState;
		public eGiveObjectState m_setJoinCultState;
	
		public eLogicState m_giveIsaacRebeccaMap;
	
		public override void OnStart()
		{


			BTEnemySight enemySight = GetComponent<BTEnemySight>();
			BTVoiceManager 	voiceManager = GetComponent<BTVoiceManager>();
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			// The Player-tagged object and its inventory are looked up on every start, even when
			// the map option is off.
			PlayerInventory playerInventory = player.GetComponent<PlayerInventory>();

			if(m_makeHostile)
			{
				enemySight.MakeHostile();	
			}
	
			// Without a voice manager, all the voice options are skipped, but hostility and the
			// map still apply.
			if(voiceManager)
			{
				if(m_enableFollowOption)
				{
					voiceManager.mv_canBeAskedToFollowPlayer = true;
				}
			
				if(m_setConversationState!=eConversationState.count)
				{
					voiceManager.ChangeConversationState(m_setConversationState);
				}
			
				// The default eLogicState leaves the flag as it is. Any other value sets it to
				// whether the value equals True, so a non-default value other than True clears it.
				if(mv_setCanReceiveObjects!=default(eLogicState))
				{
					voiceManager.mv_canReceiveObjectsNow = mv_setCanReceiveObjects == eLogicState.True;
				}
			
				// The three receive-object fields map to indices 0, 1 and 2 of
				// SetDesiredObjectState.
				if(m_setReceiveObject0State!=default(eGiveObjectState))
				{
					voiceManager.SetDesiredObjectState(0, m_setReceiveObject0State);
				}
			
				if(m_setReceiveObject1State!=default(eGiveObjectState))
				{
					voiceManager.SetDesiredObjectState(1, m_setReceiveObject1State);
				}
			
				if(m_setReceiveObject2State!=default(eGiveObjectState))
				{
					voiceManager.SetDesiredObjectState(2, m_setReceiveObject2State);
				}
			
				if(m_setGunGiveState!=default(eGiveObjectState))
				{
					voiceManager.mv_gunGiveState = m_setGunGiveState;
				}
			
				if(m_setJoinCultState!=default(eGiveObjectState))
				{
					voiceManager.mv_joinCultState = m_setJoinCultState;
				}
			}
	
			if(m_giveIsaacRebeccaMap == eLogicState.True)
			{
				playerInventory.GiveIsaacRebeccaMap();
			}
		}
	
		public override TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}
	
		public override void OnEnd()
		{
		}
	
		public override void OnReset()
		{
		}
	
		public override void OnDrawGizmos()
		{
		}
	}
}
