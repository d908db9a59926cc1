using System.Collections.Generic;

/// <summary>
/// The game's input bindings, one binding per action name.
/// </summary>
public class GameInputActionSet
{
	public Dictionary<string, string> mv_bindings = new Dictionary<string, string>();

	// --------------------------------------------------------------------------------------------------------
	// Applies saved bindings written as action=binding pairs separated by ';'.
	public void Load(string data)
	{
		foreach(string pair in data.Split(';'))
		{
			int separator = pair.IndexOf('=');

			if(separator > 0)
			{
				mv_bindings[pair.Substring(0, separator).Trim()] = pair.Substring(separator + 1).Trim();
			}
		}
	}
}
