/*
 * Erases the current save game file from disk and logs its path when a file was deleted.
 */
using System.IO;
using UnityEngine;

public class SaveLoad
{
	public static readonly SaveLoad singleton = new SaveLoad();

#pragma warning disable 0067
	public event System.Action d_DeleteCorruptPrefsSucceeded;
#pragma warning restore 0067

	private static string m_currentSaveGameFileName = "currentSaveGame.xml";

	// --------------------------------------------------------------------------------------------------------
	// The current save game sits beside the player prefs.
	public void EraseCurrentSaveGame(bool flag)
	{
		string path = Path.Combine(PPPlayerPrefs.singleton.GetFolder(), m_currentSaveGameFileName);

		// A missing file is not an error: nothing is deleted and nothing is logged.
		if(File.Exists(path))
		{
			File.Delete(path);
			Debug.Log("SaveLoad.EraseCurrentSaveGame: Erased the current save game " + path);
		}
	}
}
