/*
 * Debug switches kept as public flags; LoadingFromASave just reports m_loadingFromASave.
 */
using UnityEngine;

public class DebugCheats : MonoBehaviour
{
	public bool m_showDemoEndScreen;
	public bool m_forceFirstTimePlayerExperience;
	public bool m_disableMouseControlOption;
	public bool m_playNextDialogNow;
	public bool m_loadingFromASave;

	// --------------------------------------------------------------------------------------------------------
	public bool LoadingFromASave()
	{
		return(m_loadingFromASave);
	}
}
