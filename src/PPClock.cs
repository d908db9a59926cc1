using UnityEngine;

/// <summary>
/// The game clock: starts at 0 and advances each frame by the engine's frame time.
/// </summary>
public class PPClock : MonoBehaviour
{
	private float mv_time;
	private float mv_deltaTime;

	public float time
	{
		get
		{
			return(mv_time);
		}
	}

	public float deltaTime
	{
		get
		{
			return(mv_deltaTime);
		}
	}

	// --------------------------------------------------------------------------------------------------------
	void Update()
	{
		mv_deltaTime = Time.deltaTime;
		mv_time += mv_deltaTime;
	}
}
