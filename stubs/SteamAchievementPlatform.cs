// Stand-in for the Steam achievements service, which can't be had here: Initialize makes it
// ready, and each award is recorded in Awards and written to the log. Nothing reaches Steam.
using System.Collections.Generic;
using UnityEngine;

public class SteamAchievementPlatform : BaseAchievementPlatform
{
	public static List<KeyValuePair<int, float>> Awards = new List<KeyValuePair<int, float>>();
	bool mv_ready;

	public override void Initialize()
	{
		mv_ready = true;
	}

	public override void AwardAchievement(int achievementIndex, float progress)
	{
		if (!mv_ready)
		{
			Debug.LogError("Steam achievements: not initialized, award " + achievementIndex + " dropped.");
			return;
		}
		Awards.Add(new KeyValuePair<int, float>(achievementIndex, progress));
		Debug.Log("Steam achievements: awarded " + achievementIndex + " at " + progress + "%");
	}
}
