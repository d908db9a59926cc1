/*
 * Keeps a box's alarm display state in two flags and logs each change under the object's name.
 */
using UnityEngine;

/// <summary>
/// A wall box that shows whether the alarm is on or suspended.
/// </summary>
public class AlarmBox : MonoBehaviour
{
	public bool mv_alarmOn;
	public bool mv_alarmSuspended;

	// --------------------------------------------------------------------------------------------------------
	public void SetAlarmState(bool on)
	{
		// Only an on/off change is logged, but every call clears the suspended flag, even when the
		// on/off state stays the same.
		bool changed = (mv_alarmOn != on);
		mv_alarmOn = on;
		mv_alarmSuspended = false;

		if (changed)
		{
			Debug.Log("AlarmBox " + gameObject.name + ": alarm " + (on ? "on" : "off"));
		}
	}

	// --------------------------------------------------------------------------------------------------------
	public void SetAlarmSuspended()
	{
		// Suspending also turns the alarm off, and it is logged on every call.
		mv_alarmSuspended = true;
		mv_alarmOn = false;
		Debug.Log("AlarmBox " + gameObject.name + ": alarm suspended");
	}
}
