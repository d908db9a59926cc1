// Stand-in for the Unity engine's small services: Time, Debug (log to standard output and
// error), Gizmos (each draw written to the log), Physics.IgnoreCollision, the inspector
// attributes and an empty SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Time changes only through its internal setters, Gizmos draws nothing and only logs each call
	/// with the current color, and IgnoreCollision only records the pair both ways for
	/// GetIgnoreCollision to read back.
	/// </summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Debug.Log("Gizmos.DrawLine " + from + " " + to + " " + color);
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
			Debug.Log("Gizmos.DrawSphere " + center + " " + radius + " " + color);
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
			Debug.Log("Gizmos.DrawWireSphere " + center + " " + radius + " " + color);
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> s_ignoredPairs = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore)
			{
				s_ignoredPairs.Add((collider1, collider2));
				s_ignoredPairs.Add((collider2, collider1));
			}
			else
			{
				s_ignoredPairs.Remove((collider1, collider2));
				s_ignoredPairs.Remove((collider2, collider1));
			}
		}

		public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
		{
			return s_ignoredPairs.Contains((collider1, collider2));
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
