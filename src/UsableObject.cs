/*
 * Common base for usable objects. Awake caches the clock and the player's components by tag, then
 * lets the subclass set up through InitAdditionalOptimizations, and each Update calls
 * PerformAdditionalOptimizations. UseObject requests the script trigger when one is set, and
 * subclasses override the use methods for their own behaviour.
 */
using UnityEngine;

/// <summary>
/// Base of every object the player can use; using it sets off its script trigger, when it has one.
/// </summary>
public abstract class UsableObject : MonoBehaviour
{
	public ScriptTrigger m_scriptToTrigger;
	public eUsageAnimation m_usageAnimation;

	protected PPClock m_clock;
	protected PlayerMovement m_playerMovement;
	protected PlayerHealth m_playerHealth;
	protected PlayerCore m_playerCore;

	// --------------------------------------------------------------------------------------------------------
	protected virtual void Awake()
	{
		GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");
		// Objects tagged CentralSystems and Player must be awake before any usable object;
		// otherwise these lookups give null and GetComponent throws.
		m_clock = centralSystems.GetComponent<PPClock>();

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		m_playerMovement = player.GetComponent<PlayerMovement>();
		m_playerHealth = player.GetComponent<PlayerHealth>();
		m_playerCore = player.GetComponent<PlayerCore>();

		// Runs after the cached fields are set, so the subclass may use them. A subclass that
		// overrides Awake must call base.Awake to keep both the fields and this call.
		InitAdditionalOptimizations();
	}

	// --------------------------------------------------------------------------------------------------------
	protected virtual void Update()
	{
		// A subclass that overrides Update must call base.Update, or its per-frame hook stops
		// running.
		PerformAdditionalOptimizations();
	}

	// --------------------------------------------------------------------------------------------------------
	protected abstract void InitAdditionalOptimizations();

	// --------------------------------------------------------------------------------------------------------
	protected abstract void PerformAdditionalOptimizations();

	// --------------------------------------------------------------------------------------------------------
	public virtual void EnableObject()
	{
		// Re-enabling the component resumes its Update calls.
		enabled = true;
	}

	// --------------------------------------------------------------------------------------------------------
	public abstract void GetUseType(out ePlayerInteractTypeUse curPlayerInteractUse, out ePlayerInteractTypeNonLethal curPlayerInteractNonLethal, out ePlayerInteractTypeThird curPlayerInteractThird, out ePlayerInteractTypeLethal curPlayerInteractLethal);

	// --------------------------------------------------------------------------------------------------------
	public virtual bool UseObject()
	{
		bool triggered = false;

		if (m_scriptToTrigger != null)
		{
			m_scriptToTrigger.RequestSetOffTrigger();
			// true means the trigger was requested, not that it has already fired. With no trigger
			// set, nothing happens and the method returns false.
			triggered = true;
		}

		return triggered;
	}

	// --------------------------------------------------------------------------------------------------------
	public virtual bool UseObjectSecondary()
	{
		// The base object has no secondary use.
		return false;
	}

	// --------------------------------------------------------------------------------------------------------
	public virtual eUsageAnimation GetUsageAnimation()
	{
		// Standing unless set, because it is the enum's first member.
		return m_usageAnimation;
	}
}
