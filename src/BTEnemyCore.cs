/*
 * Holds an NPC's state as public flags that other scripts set through small methods and read back,
 * plus a clock deadline for optimizations. Awake caches the PPClock from the object tagged
 * CentralSystems, and TurnOffOptimizations needs it.
 */
using UnityEngine;

/// <summary>
/// Core state of an NPC: alive or not, captured, carried, and how it is optimized and removed.
/// </summary>
public class BTEnemyCore : MonoBehaviour
{
	public bool mv_dead;
	public bool mv_unconscious;
	public bool mv_captured;
	public bool mv_carriedByPlayer;
	public bool mv_deleteWhenOutOfRange;
	public bool mv_alwaysReactToAlarm;
	public float mv_optimizationsOffUntil;

	private PPClock m_clock;

	// --------------------------------------------------------------------------------------------------------
	void Awake()
	{
		GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");
		// If no object carries the CentralSystems tag, the lookup gives null and GetComponent
		// throws. CentralSystems must therefore be awake before any NPC.
		m_clock = centralSystems.GetComponent<PPClock>();
	}

	// --------------------------------------------------------------------------------------------------------
	public void DestroyNPC()
	{
		Destroy(gameObject);
	}

	// --------------------------------------------------------------------------------------------------------
	public bool IsDead()
	{
		return mv_dead;
	}

	// --------------------------------------------------------------------------------------------------------
	public bool IsUnconsciousOrDead()
	{
		// True when either flag is set; IsDead checks mv_dead alone.
		return (mv_unconscious || mv_dead);
	}

	// --------------------------------------------------------------------------------------------------------
	public void TurnOffOptimizations(float seconds)
	{
		// Stores an absolute deadline on the clock, not a duration: at clock time 12,
		// TurnOffOptimizations(5) sets 17. A later call replaces the deadline, even when the new
		// one is earlier.
		mv_optimizationsOffUntil = m_clock.time + seconds;
	}

	// --------------------------------------------------------------------------------------------------------
	public void MakeNPCDeleteWhenOutOfRange()
	{
		mv_deleteWhenOutOfRange = true;
	}

	// --------------------------------------------------------------------------------------------------------
	public void MakeAlwaysReactToAlarm()
	{
		mv_alwaysReactToAlarm = true;
	}

	// --------------------------------------------------------------------------------------------------------
	public void SetCaptured(bool captured)
	{
		mv_captured = captured;
	}

	// --------------------------------------------------------------------------------------------------------
	public void PlayerDrop()
	{
		// Clears only the NPC's own flag; PlayerMovement.RemoveCarriedBody clears the player's
		// side.
		mv_carriedByPlayer = false;
	}

	// --------------------------------------------------------------------------------------------------------
	public void PlayDialogOnMe(AudioClip clip, float volume)
	{
		// Needs an AudioSource on the same object, which AddNPCComponents adds. The new clip and
		// volume replace whatever the source held before.
		AudioSource audioSource = GetComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.Play();
	}
}
