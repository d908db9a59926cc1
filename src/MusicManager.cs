/*
 * Keeps a master volume and applies it to an AudioSource on the same object.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	[HideInInspector] public float mv_masterVolume = 1.0f;

	// --------------------------------------------------------------------------------------------------------
	public void SetMasterVolume(float volume)
	{
		mv_masterVolume = volume;

		AudioSource musicSource = GetComponent<AudioSource>();

		// Without such a source, only the stored value changes.
		if(musicSource != null)
		{
			musicSource.volume = mv_masterVolume;
		}
	}
}
