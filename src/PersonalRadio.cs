/*
 * A radio the player switches on. Each use plays the object's AudioSource from a random point in
 * its clip for a fixed time, and Update stops it once that time has passed. An optional sound
 * object is spawned at the radio on every use.
 */
using UnityEngine;

public class PersonalRadio : UsableObject 
{
	public float	 m_radioPlaytime = 5;
	public float	 m_songStartTimeMin = 5;
	public float	 m_songStartTimeMax = 120;

	public GameObject m_soundObject;

	/// <summary>
	/// Clock time at which Update stops the radio, or -1 while it is silent; e.g. used at time 20
	/// with a playtime of 5, it stops in the first frame after 25.
	/// </summary>
	private float m_timeUntilDone;

	private AudioSource m_myAudioSource;

	// --------------------------------------------------------------------------------------------------------
	protected override void Awake() 
	{
		// The radio needs an AudioSource on the same object, since the play and stop calls use it
		// without a null check.
		m_myAudioSource = GetComponent<AudioSource>();

		m_timeUntilDone = -1;

		base.Awake();
	}

	// --------------------------------------------------------------------------------------------------------
	protected override void Update() 
	{
		if ( m_timeUntilDone != -1 &&  m_timeUntilDone < m_clock.time )
		{
			StopRadio();
		}

		base.Update();
	}

	// --------------------------------------------------------------------------------------------------------
	private void PlayRadio()
	{
		if (m_soundObject != null)
		{
			Instantiate( m_soundObject, this.transform.position, this.transform.rotation );
		}

		// Using the radio again while it plays pushes the stop time out and jumps to a new random
		// point.
		m_timeUntilDone = m_clock.time + m_radioPlaytime;

		m_myAudioSource.Play();
		// The start point is set after Play, which seeks the running clip to a time between
		// m_songStartTimeMin and m_songStartTimeMax seconds.
		m_myAudioSource.time = RandomPP.Range( m_songStartTimeMin, m_songStartTimeMax );
	}

	// --------------------------------------------------------------------------------------------------------
	private void StopRadio()
	{
		m_timeUntilDone = -1;

		m_myAudioSource.Stop();
	}

	// --------------------------------------------------------------------------------------------------------
	public override void GetUseType(out ePlayerInteractTypeUse curPlayerInteractUse, out ePlayerInteractTypeNonLethal curPlayerInteractNonLethal, out ePlayerInteractTypeThird curPlayerInteractThird, out ePlayerInteractTypeLethal curPlayerInteractLethal)
	{
		
			// Offered as TurnOn every time, even while the radio is playing.
			curPlayerInteractUse = ePlayerInteractTypeUse.TurnOn;
		
		
		curPlayerInteractNonLethal = ePlayerInteractTypeNonLethal.none;
		curPlayerInteractThird = ePlayerInteractTypeThird.none;
		curPlayerInteractLethal = ePlayerInteractTypeLethal.none;
	}

	// --------------------------------------------------------------------------------------------------------
	public override bool UseObject()
	{
		PlayRadio();
		
		base.UseObject();

		return true;
	}

	// --------------------------------------------------------------------------------------------------------
	protected override void InitAdditionalOptimizations()
	{
	}

	// --------------------------------------------------------------------------------------------------------
	protected override void PerformAdditionalOptimizations()
	{
	}
}
