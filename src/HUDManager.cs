/*
 * Keeps one subtitle and one script text, each with an end time measured in Time.time, and logs
 * what it shows. Awake registers the instance in a static field for GetHudManager. Update blanks
 * each text once its end time is reached.
 */
using UnityEngine;

/// <summary>
/// Shows subtitles and script text for a set time and clears each when its time runs out.
/// </summary>
public class HUDManager : MonoBehaviour
{
	private static HUDManager s_hudManager;

	public string mv_subtitleText = string.Empty;
	public float mv_subtitleEndTime;
	public string mv_scriptText = string.Empty;
	public float mv_scriptTextEndTime;

	// --------------------------------------------------------------------------------------------------------
	void Awake()
	{
		// The last HUDManager to wake is the one GetHudManager returns; before any wakes, it
		// returns null.
		s_hudManager = this;
	}

	// --------------------------------------------------------------------------------------------------------
	public static HUDManager GetHudManager()
	{
		return s_hudManager;
	}

	// --------------------------------------------------------------------------------------------------------
	void Update()
	{
		// Clears at or after the end time: a subtitle shown at 10 for 3 s blanks on the first
		// Update with Time.time of 13 or more.
		if (mv_subtitleText != string.Empty && Time.time >= mv_subtitleEndTime)
		{
			mv_subtitleText = string.Empty;
		}

		if (mv_scriptText != string.Empty && Time.time >= mv_scriptTextEndTime)
		{
			mv_scriptText = string.Empty;
		}
	}

	// --------------------------------------------------------------------------------------------------------
	public void DisplaySubtitle(AudioClip clip, float seconds, string[] tags)
	{
		// A null clip shows an empty subtitle, which clears the one on screen.
		if (clip != null)
		{
			// The subtitle text is the clip's name.
			mv_subtitleText = clip.name;
		}
		else
		{
			mv_subtitleText = string.Empty;
		}
		mv_subtitleEndTime = Time.time + seconds;

		string logLine = "HUD subtitle: \"" + mv_subtitleText + "\" for " + seconds + " s";
		if (tags != null && tags.Length > 0)
		{
			// Tags appear only in the log line, not on screen.
			logLine += " [" + string.Join(", ", tags) + "]";
		}
		Debug.Log(logLine);
	}

	// --------------------------------------------------------------------------------------------------------
	public void DisplayScriptText(string text, float seconds, bool flag)
	{
		mv_scriptText = text;
		// A null text is stored as empty, so Update treats it as nothing shown.
		if (mv_scriptText == null)
		{
			mv_scriptText = string.Empty;
		}
		mv_scriptTextEndTime = Time.time + seconds;

		Debug.Log("HUD script text: \"" + mv_scriptText + "\" for " + seconds + " s");
	}
}
