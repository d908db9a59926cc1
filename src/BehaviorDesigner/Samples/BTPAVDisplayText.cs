/*
 * Shows script text on the HUD while the task runs; on end it sets the voice manager's
 * conversation state to Spoke directly and clears the text. OnStart records an end time from
 * Time.time, and OnUpdate succeeds once that time has passed; an end time of -1 means no timeout.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Samples
{
	[TaskCategory("WN Voice")]
	[TaskDescription("Display some text - used in place of a voice over node for testing purposes")]
	public class BTPAVDisplayText : BehaviorDesigner.Runtime.Tasks.Action
	{
		public string m_textToDisplay;
		public bool m_doDefaultDuration=true;
		public float m_behaviorDurationTime=-1;
		
		private BTVoiceManager m_voiceManager;
		private HUDManager m_hudManager;
		
		private float m_behaviorTimeToEnd;
		
		public override void OnAwake() 
		{
			m_hudManager = HUDManager.GetHudManager();
			m_voiceManager = GetComponent<BTVoiceManager>();
		}
		
		public override void OnStart()
		{
			m_hudManager.DisplayScriptText(m_textToDisplay,10,false);
			// The default duration ignores m_behaviorDurationTime. For example, a start at
			// Time.time 3 succeeds once Time.time passes 13.
			if(m_doDefaultDuration)
			{
				m_behaviorTimeToEnd = Time.time+10;
			}
			else
			{
				if(m_behaviorDurationTime==-1)
				{
					// This keeps the task Running until the tree stops it.
					m_behaviorTimeToEnd = -1;
				}
				else
				{
					m_behaviorTimeToEnd = Time.time+m_behaviorDurationTime;
				}
			}
		}
		
		
		public override TaskStatus OnUpdate()
		{
			//If we want to time out, time out
			if(m_behaviorTimeToEnd != -1 && m_behaviorTimeToEnd<Time.time)
			{
				return TaskStatus.Success;
			}

			return TaskStatus.Running;
		}
		
		public override void OnEnd()
		{
			m_voiceManager.mv_conversationState = eConversationState.Spoke;
			m_hudManager.DisplayScriptText(String.Empty,0.1f,false);
			m_behaviorTimeToEnd = -1;
		}
		
		public override void OnReset()
		{
		}
		
		public override void OnDrawGizmos()
		{
		}
	}
}
