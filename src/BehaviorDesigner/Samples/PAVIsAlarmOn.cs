/*
 * Succeeds while the AlarmSystem on this object reports its alarm on, and otherwise fails. With
 * m_isDeadBodyAlarm set, it also requires mv_deadBodyFound to be true.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Samples
{
	[TaskCategory("WN PA Voice")]
	[TaskDescription("Is the alarm system going off?  Option for dead bodies")]
	public class PAVIsAlarmOn : Conditional
	{
		public bool m_isDeadBodyAlarm;
	
		AlarmSystem m_alarmSystem;
	
		public override void OnAwake() 
		{
			m_alarmSystem = GetComponent<AlarmSystem>();
		}
	
		public override TaskStatus OnUpdate()
		{
			if(m_isDeadBodyAlarm)
			{
				if(m_alarmSystem.AlarmOn() && m_alarmSystem.mv_deadBodyFound)
				{
					return TaskStatus.Success;
				}
			
				return TaskStatus.Failure;
			}
		
			if(m_alarmSystem.AlarmOn())
			{
				return TaskStatus.Success;
			}
		
			return TaskStatus.Failure;
		}
	
	}
}
