// Stand-in for the part of the Unity engine that runs a scene: the player loop and the editor's
// gizmo pass. These are the host's part, the only members here that the engine's own API
// lacks: LoadScene stands for loading a scene (all its objects are active before any of them
// wakes, then they wake in the order given), PlayFrame for one frame of the player loop,
// DrawGizmos for one scene-view repaint with one object selected, and UnloadScene for leaving
// the scene. Engine messages are
// found by name, private or not, as the engine finds them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static void LoadScene(IEnumerable<GameObject> objects)
		{
			foreach (GameObject gameObject in objects)
			{
				gameObject.mv_active = true;
			}
			foreach (GameObject gameObject in objects)
			{
				gameObject.AwakeComponents();
			}
		}

		public static void PlayFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (Behaviour behaviour in LiveBehaviours())
			{
				if (!behaviour.mv_started && !behaviour.mv_destroyed)
				{
					behaviour.mv_started = true;
					SendMessage(behaviour, "Start");
				}
			}
			foreach (Behaviour behaviour in LiveBehaviours())
			{
				if (!behaviour.mv_destroyed && behaviour.enabled)
				{
					SendMessage(behaviour, "Update");
				}
			}
		}

		public static void DrawGizmos(GameObject selected)
		{
			foreach (Behaviour behaviour in LiveBehaviours())
			{
				SendMessage(behaviour, "OnDrawGizmos");
			}
			foreach (Behaviour behaviour in selected.GetComponents<Behaviour>())
			{
				SendMessage(behaviour, "OnDrawGizmosSelected");
			}
		}

		public static void UnloadScene()
		{
			foreach (GameObject gameObject in GameObject.s_scene.ToArray())
			{
				Object.Destroy(gameObject);
			}
		}

		static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> behaviours = new List<Behaviour>();
			foreach (GameObject gameObject in GameObject.s_scene.ToArray())
			{
				if (gameObject.activeSelf)
				{
					foreach (Behaviour behaviour in gameObject.GetComponents<Behaviour>())
					{
						if (behaviour.enabled && behaviour.mv_awoken)
						{
							behaviours.Add(behaviour);
						}
					}
				}
			}
			return behaviours;
		}

		internal static void SendMessage(object target, string message)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					try
					{
						method.Invoke(target, null);
					}
					catch (TargetInvocationException e)
					{
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
					return;
				}
			}
		}

		// The engine's serializer leaves no public array field null: an empty one stands in.
		internal static void FillArrays(object target)
		{
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (field.FieldType.IsArray && field.GetValue(target) == null)
				{
					field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
				}
			}
		}
	}
}
