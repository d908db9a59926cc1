// Stand-in for the behaviour-tree runtime's BehaviorTree component: it plays one task on its
// GameObject. When the component starts it binds the task and calls OnAwake and OnStart; each
// frame it calls OnUpdate while that returns Running, and OnEnd once, when the task returns
// anything else or DisableBehavior stops the tree from outside.
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
	public class BehaviorTree : MonoBehaviour
	{
		public Task m_task;
		public TaskStatus ExecutionStatus { get; private set; }

		void Start()
		{
			EngineLoop.FillArrays(m_task);
			m_task.gameObject = gameObject;
			m_task.transform = transform;
			m_task.OnAwake();
			m_task.OnStart();
			ExecutionStatus = TaskStatus.Running;
		}

		void Update()
		{
			if (ExecutionStatus == TaskStatus.Running)
			{
				TaskStatus status = m_task.OnUpdate();
				if (status != TaskStatus.Running)
				{
					ExecutionStatus = status;
					m_task.OnEnd();
				}
			}
		}

		public void DisableBehavior()
		{
			if (ExecutionStatus == TaskStatus.Running)
			{
				ExecutionStatus = TaskStatus.Inactive;
				m_task.OnEnd();
			}
		}

		void OnDrawGizmos()
		{
			m_task.OnDrawGizmos();
		}
	}
}
