using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Note: This tool will hopefully be useful and be deprecated at some point.  It only saves animator data at the time of saving, and restores by playing the parameters as they are stored.
// Basically it will fix a lot of the issues with loading animators from a save game, but animation clip length being different on the save data is throwing a wrench into this system for a real good solution.
[System.Serializable]
public class AnimatorData
{
	public List<AnimatorParameter> m_parameters;
	public List<AnimatorStateInfoData> m_AnimatorStateInfoData;

	public AnimatorData(){}

	public AnimatorData(Animator animator)
	{
		m_AnimatorStateInfoData = new List<AnimatorStateInfoData>();

		for (int i = 0; i < animator.layerCount; ++i)
		{
			AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(i);
			AnimatorStateInfoData data = new AnimatorStateInfoData(info);

			m_AnimatorStateInfoData.Add(data);
		}

		m_parameters = new List<AnimatorParameter>();

		for (int i = 0; i < animator.parameters.Length; ++i)
		{
			AnimatorControllerParameter param = animator.parameters[i];
			AnimatorParameter newParam = new AnimatorParameter(animator, param.name, param.type);

			m_parameters.Add(newParam);
		}
	}

	public void CreateAnimator(ref Animator animator)
	{
		if(m_AnimatorStateInfoData.Count != animator.layerCount)
		{
			// Layer data maps to layers by index, so a layer count that differs from the save
			// cannot be restored meaningfully and the whole restore is skipped.
			Debug.Log("Serialization.AnimatorData.CreateAnimator: Error, count mismatch for animator save data.  Cannot restore animation. (" + m_AnimatorStateInfoData.Count + " vs. " + animator.layerCount + ")");
			return;
		}

		for(int i = 0; i < animator.layerCount; ++i)
		{
			AnimatorStateInfoData data = m_AnimatorStateInfoData[i];

			// A state at time 0 is not replayed and keeps the animator's default state for that
			// layer.
			if(data.m_normalizedTime > 0.0f)
			{
				animator.Play(data.m_fullPathHash, i, data.m_normalizedTime);
			}
		}

		foreach (AnimatorParameter param in m_parameters)
		{
			// Setting value of controlled parameter has no effect so continue to next param
			if (animator.IsParameterControlledByCurve(param.m_paramName))
				continue;

			// Triggers are not captured or restored; only Int, Float and Bool are handled.
			switch (param.m_type)
			{
				case AnimatorControllerParameterType.Int:
					animator.SetInteger(param.m_paramName, (int)param.getData());
					break;
				case AnimatorControllerParameterType.Float:
					animator.SetFloat(param.m_paramName, (float)param.getData());
					break;
				case AnimatorControllerParameterType.Bool:
					animator.SetBool(param.m_paramName, (bool)param.getData());
					break;
			}
		}
	}
}

[System.Serializable]
public class AnimatorStateInfoData
{
	public int m_fullPathHash;
	public float m_normalizedTime;

	public AnimatorStateInfoData(){}

	/// <summary>
	/// Only the path hash and time are kept; the other arguments are ignored.
	/// </summary>
	public AnimatorStateInfoData(int fullPathHash, float length, bool loop, float normalizedTime, int shortNameHash, int tagHash)
	{
		m_fullPathHash = fullPathHash;
		m_normalizedTime = normalizedTime;
	}

	public AnimatorStateInfoData(AnimatorStateInfo info)
	{
		m_fullPathHash = info.fullPathHash;
		// Only the fraction within the current loop is kept; for example, a normalized time of
		// 2.25 is stored as 0.25. A whole time past the start, such as a finished clip at 1, is
		// stored as 1 so the state is still replayed.
		m_normalizedTime = info.normalizedTime % 1.0f;
		if (m_normalizedTime == 0.0f && info.normalizedTime > 0.0f)
		{
			m_normalizedTime = 1.0f;
		}
	}
}

[System.Serializable]
public class AnimatorParameter
{
	public AnimatorControllerParameterType m_type;
	public string m_paramName;
	/// <summary>
	/// Public so the save's XML keeps it; it holds an int, float or bool.
	/// </summary>
	public object m_data;

	public AnimatorParameter(){}

	public AnimatorParameter(Animator anim, string paramName, AnimatorControllerParameterType type)
	{
		m_type = type;
		m_paramName = paramName;

		switch (type)
		{
			case AnimatorControllerParameterType.Int:
				m_data = anim.GetInteger(paramName);
				break;
			case AnimatorControllerParameterType.Float:
				m_data = anim.GetFloat(paramName);
				break;
			case AnimatorControllerParameterType.Bool:
				m_data = anim.GetBool(paramName);
				break;
		}
	}

	public object getData()
	{
		return m_data;
	}
}
