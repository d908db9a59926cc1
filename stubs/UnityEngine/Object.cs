// Stand-in for the Unity engine's UnityEngine.Object, GameObject, Component, Behaviour and
// MonoBehaviour: a scene of live objects with their components, found by tag. It is not the
// engine; it holds only what the game's scripts call, plus SetActive, which the host's part
// (EngineLoop.cs) uses to fill inspector fields before a component's Awake.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps one static list of live objects, and the null checks treat a destroyed object as null.
	/// Awake goes through EngineLoop.SendMessage once per component, only while its object is
	/// active, and Destroy sends OnDestroy only to awoken components.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool mv_destroyed;

		static bool IsNull(Object obj)
		{
			return (object)obj == null || obj.mv_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public override bool Equals(object other)
		{
			return this == (other as Object);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Copies only this object's own components, field by field and shallowly, and leaves its
		/// children out, while Unity clones the whole hierarchy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)", original.activeSelf);
			copy.tag = original.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component component in original.mv_components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component clone = (Component)Activator.CreateInstance(component.GetType());
				for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(clone, field.GetValue(component));
					}
				}
				if (clone is Behaviour)
				{
					((Behaviour)clone).mv_started = false;
				}
				copy.Attach(clone);
			}
			copy.AwakeComponents();
			return copy;
		}

		/// <summary>
		/// Acts at once and ignores anything but a GameObject, while Unity defers destruction to
		/// the end of the frame and also destroys components.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = obj as GameObject;
			if (IsNull(gameObject))
			{
				return;
			}
			for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
			{
				Destroy(gameObject.transform.GetChild(i).gameObject);
			}
			gameObject.mv_destroyed = true;
			GameObject.s_scene.Remove(gameObject);
			foreach (Component component in gameObject.mv_components)
			{
				component.mv_destroyed = true;
				if (component.mv_awoken)
				{
					EngineLoop.SendMessage(component, "OnDestroy");
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> s_scene = new List<GameObject>();
		internal List<Component> mv_components = new List<Component>();
		internal bool mv_active;

		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool active)
		{
			this.name = name;
			mv_active = active;
			s_scene.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		public bool activeSelf
		{
			get { return mv_active; }
		}

		public void SetActive(bool active)
		{
			mv_active = active;
			AwakeComponents();
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			component.name = name;
			mv_components.Add(component);
		}

		internal void AwakeComponents()
		{
			foreach (Component component in mv_components.ToArray())
			{
				AwakeComponent(component);
			}
		}

		void AwakeComponent(Component component)
		{
			if (mv_active && !component.mv_awoken)
			{
				component.mv_awoken = true;
				EngineLoop.SendMessage(component, "Awake");
			}
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T));
			EngineLoop.FillArrays(component);
			Attach(component);
			AwakeComponent(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in mv_components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in mv_components)
			{
				if (component is T)
				{
					found.Add((T)(object)component);
				}
			}
			return found.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return s_scene.FindAll(obj => obj.mv_active && obj.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool mv_awoken;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return gameObject.GetComponents<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool mv_started;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Collider : Component
	{
	}
}
