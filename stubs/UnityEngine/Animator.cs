// Stand-in for the Unity engine's Animator: layers that each hold a current state, and
// parameters that hold values. AddLayer and AddParameter stand for the animator controller
// asset that the editor would assign; the host's part calls them.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Stores layer states and parameter values as given, so each getter returns what AddLayer,
	/// AddParameter, Play or a setter last stored.
	/// </summary>
	public enum AnimatorControllerParameterType
	{
		Float = 1,
		Int = 3,
		Bool = 4,
		Trigger = 9
	}

	public class AnimatorControllerParameter
	{
		public string name;
		public AnimatorControllerParameterType type;
		internal bool mv_controlledByCurve;
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
		public float normalizedTime;
	}

	public class Animator : Behaviour
	{
		List<AnimatorStateInfo> mv_layers = new List<AnimatorStateInfo>();
		List<AnimatorControllerParameter> mv_parameters = new List<AnimatorControllerParameter>();
		Dictionary<string, object> mv_values = new Dictionary<string, object>();

		public int layerCount
		{
			get { return mv_layers.Count; }
		}

		public AnimatorControllerParameter[] parameters
		{
			get { return mv_parameters.ToArray(); }
		}

		public void AddLayer(int stateHash, float normalizedTime)
		{
			mv_layers.Add(new AnimatorStateInfo { fullPathHash = stateHash, normalizedTime = normalizedTime });
		}

		public void AddParameter(string name, AnimatorControllerParameterType type, object value, bool controlledByCurve = false)
		{
			mv_parameters.Add(new AnimatorControllerParameter { name = name, type = type, mv_controlledByCurve = controlledByCurve });
			mv_values[name] = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return mv_layers[layerIndex];
		}

		/// <summary>
		/// Takes effect at once in this stub, while Unity applies Play at the next animator update.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			mv_layers[layer] = new AnimatorStateInfo { fullPathHash = stateNameHash, normalizedTime = normalizedTime };
		}

		public bool IsParameterControlledByCurve(string name)
		{
			return mv_parameters.Exists(parameter => parameter.name == name && parameter.mv_controlledByCurve);
		}

		public int GetInteger(string name) { return (int)mv_values[name]; }
		public float GetFloat(string name) { return (float)mv_values[name]; }
		public bool GetBool(string name) { return (bool)mv_values[name]; }
		public void SetInteger(string name, int value) { mv_values[name] = value; }
		public void SetFloat(string name, float value) { mv_values[name] = value; }
		public void SetBool(string name, bool value) { mv_values[name] = value; }
	}
}
