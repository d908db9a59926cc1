using UnityEngine;

/// <summary>
/// A script that dialog or a used object sets off.
/// </summary>
public class ScriptTrigger : MonoBehaviour
{
	public int mv_timesSetOff;

	// --------------------------------------------------------------------------------------------------------
	public void RequestSetOffTrigger()
	{
		mv_timesSetOff++;
		Debug.Log("Script trigger set off: " + gameObject.name);
	}
}
