// Stand-in for the behaviour-tree runtime's task classes (BehaviorDesigner.Runtime.Tasks): the
// base Task with the calls that the runtime makes on it, Action and Conditional, TaskStatus and
// the editor's attributes. It is not the runtime; BehaviorTree.cs plays a task.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus
	{
		Inactive,
		Failure,
		Success,
		Running
	}

	public abstract class Task
	{
		public GameObject gameObject;
		public Transform transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public virtual void OnAwake()
		{
		}

		public virtual void OnStart()
		{
		}

		public virtual TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}

		public virtual void OnEnd()
		{
		}

		public virtual void OnReset()
		{
		}

		public virtual void OnDrawGizmos()
		{
		}
	}

	public abstract class Action : Task
	{
	}

	public abstract class Conditional : Task
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskCategoryAttribute : Attribute
	{
		public readonly string category;

		public TaskCategoryAttribute(string category)
		{
			this.category = category;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskDescriptionAttribute : Attribute
	{
		public readonly string description;

		public TaskDescriptionAttribute(string description)
		{
			this.description = description;
		}
	}
}
