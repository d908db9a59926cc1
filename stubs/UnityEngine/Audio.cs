// Stand-in for the Unity engine's AudioSource and AudioClip: no sound is made; a source keeps
// its clip, volume, time and whether it plays, and logs when it starts and stops.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			time = 0;
			Debug.Log("AudioSource on " + name + " plays " + (clip ? clip.name : "nothing") + " at volume " + volume);
		}

		public void Stop()
		{
			if (isPlaying)
			{
				Debug.Log("AudioSource on " + name + " stops " + (clip ? clip.name : "nothing"));
			}
			isPlaying = false;
			time = 0;
		}
	}
}
