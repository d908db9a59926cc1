/*
 * Draws random values from one System.Random shared by all three methods: a float in a closed
 * range, an int in a half-open range, and an in-place shuffle of audio clips.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RandomPP
{
	private static System.Random s_random = new System.Random();

	// --------------------------------------------------------------------------------------------------------
	// Both ends included, as the engine's float Range.
	public static float Range(float min, float max)
	{
		// Next returns 0 to int.MaxValue - 1, so t runs from 0 up to exactly 1; Range(2, 4) can
		// return 4.
		float t = (float)(s_random.Next() / (double)(int.MaxValue - 1));
		return(min + (max - min) * t);
	}

	// --------------------------------------------------------------------------------------------------------
	// The upper bound is left out, as the engine's int Range.
	public static int Range(int min, int max)
	{
		return(s_random.Next(min, max));
	}

	// --------------------------------------------------------------------------------------------------------
	public static void ShuffleDialogLinesList(List<AudioClip> list)
	{
		for(int i = list.Count - 1; i > 0; --i)
		{
			// j may equal i, so a clip can stay in place, and every order is equally likely.
			int j = s_random.Next(0, i + 1);
			AudioClip temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}
}
