/*
 * Picks a game language from the system's UI culture and stores the chosen language.
 */
using System.Globalization;
using UnityEngine;

public class PPStrings : MonoBehaviour
{
	[HideInInspector] public eLanguages mv_currentLanguage;

	// --------------------------------------------------------------------------------------------------------
	// English when the system's language is none the game knows.
	public static eLanguages DetectLanguage()
	{
		// Only the two-letter code counts, so fr-CA and fr-FR both give French.
		switch(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
		{
			case "fr":
				return(eLanguages.French);
			case "de":
				return(eLanguages.German);
			case "es":
				return(eLanguages.Spanish);
			case "it":
				return(eLanguages.Italian);
			case "ru":
				return(eLanguages.Russian);
			default:
				return(eLanguages.English);
		}
	}

	// --------------------------------------------------------------------------------------------------------
	public void SetLocalizationLanguage(eLanguages language, bool flag)
	{
		// Logs the old and new language before storing the new one.
		Debug.Log("PPStrings.SetLocalizationLanguage: Switching from " + mv_currentLanguage + " to " + language);
		mv_currentLanguage = language;
	}
}
