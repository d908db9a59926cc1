/*
 * Reads and writes settings as strings in a dictionary, with typed getters that fall back to a
 * default when a key is missing or won't parse. Set calls change only memory. Save writes every
 * pair to disk, and Load replaces memory with the file's pairs and then raises
 * d_PlayerPrefsLoaded. Numbers are written and read in the invariant culture, so a file reads the
 * same under any system locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Player preferences kept as text pairs in memory and written to one file, one key=value line
/// each. The folder is PP_PREFS_FOLDER when set, else PPPlayerPrefs under local app data.
/// </summary>
public class PPPlayerPrefs
{
	public static readonly PPPlayerPrefs singleton = new PPPlayerPrefs();

	/// <summary>
	/// Raised after every Load, even when no file exists.
	/// </summary>
	public event System.Action d_PlayerPrefsLoaded;

	private static string m_folderVariable = "PP_PREFS_FOLDER";
	private static string m_fileName = "playerPrefs.txt";

	private Dictionary<string, string> mv_prefs = new Dictionary<string, string>();

	// --------------------------------------------------------------------------------------------------------
	public string GetFolder()
	{
		// Read on every call, so changing the variable redirects later loads and saves. An empty
		// value counts as unset.
		string folder = Environment.GetEnvironmentVariable(m_folderVariable);

		if(string.IsNullOrEmpty(folder))
		{
			folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PPPlayerPrefs");
		}

		return(folder);
	}

	// --------------------------------------------------------------------------------------------------------
	public void Load()
	{
		// Cleared first, so keys missing from the file are gone afterwards, and a missing file
		// leaves no prefs at all.
		mv_prefs.Clear();

		string path = Path.Combine(GetFolder(), m_fileName);

		if(File.Exists(path))
		{
			foreach(string line in File.ReadAllLines(path))
			{
				int separator = line.IndexOf('=');

				// Splits at the first '=', so "a=b=c" loads as key a with value b=c. Lines with no
				// '=' or starting with one are skipped, and a repeated key keeps its last value. A
				// key that contains '=' therefore does not survive a save and reload.
				if(separator > 0)
				{
					mv_prefs[line.Substring(0, separator)] = line.Substring(separator + 1);
				}
			}
		}

		if(d_PlayerPrefsLoaded != null)
		{
			d_PlayerPrefsLoaded();
		}
	}

	// --------------------------------------------------------------------------------------------------------
	public void Save()
	{
		string folder = GetFolder();
		// Does nothing when the folder already exists. The file is then overwritten with the pairs
		// in dictionary order.
		Directory.CreateDirectory(folder);

		List<string> lines = new List<string>();

		foreach(KeyValuePair<string, string> pref in mv_prefs)
		{
			lines.Add(pref.Key + "=" + pref.Value);
		}

		File.WriteAllLines(Path.Combine(folder, m_fileName), lines);
	}

	// --------------------------------------------------------------------------------------------------------
	public void SetInt(string key, int value)
	{
		mv_prefs[key] = value.ToString(CultureInfo.InvariantCulture);
	}

	// --------------------------------------------------------------------------------------------------------
	public int GetInt(string key, int defaultValue)
	{
		string text;
		int value;

		// A missing key and text that isn't a whole number in int range, such as "12abc", both
		// give defaultValue.
		if(mv_prefs.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			return(value);
		}

		return(defaultValue);
	}

	// --------------------------------------------------------------------------------------------------------
	public void SetFloat(string key, float value)
	{
		// "R" writes enough digits to read back exactly the same float.
		mv_prefs[key] = value.ToString("R", CultureInfo.InvariantCulture);
	}

	// --------------------------------------------------------------------------------------------------------
	public float GetFloat(string key, float defaultValue)
	{
		string text;
		float value;

		if(mv_prefs.TryGetValue(key, out text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			return(value);
		}

		return(defaultValue);
	}

	// --------------------------------------------------------------------------------------------------------
	public void SetString(string key, string value)
	{
		// null is stored as an empty string.
		mv_prefs[key] = value ?? string.Empty;
	}

	// --------------------------------------------------------------------------------------------------------
	public string GetString(string key, string defaultValue)
	{
		string text;

		// A stored empty string is returned as it is; defaultValue only answers a missing key.
		if(mv_prefs.TryGetValue(key, out text))
		{
			return(text);
		}

		return(defaultValue);
	}

	// --------------------------------------------------------------------------------------------------------
	// For bools and enums: elements are stored comma-joined by their invariant text (True, Hard).
	public void SetArray<T>(string key, T[] values)
	{
		List<string> elements = new List<string>();

		if(values != null)
		{
			foreach(T value in values)
			{
				elements.Add(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
		}

		// A null or empty array stores an empty string. An element whose text contains a comma
		// comes back as two elements.
		mv_prefs[key] = string.Join(",", elements);
	}

	// --------------------------------------------------------------------------------------------------------
	// An absent key gives an empty array.
	public T[] GetArray<T>(string key)
	{
		string text;

		// A stored empty string also gives an empty array, matching what SetArray writes for a
		// null or empty array.
		if(!mv_prefs.TryGetValue(key, out text) || text == string.Empty)
		{
			return(new T[0]);
		}

		string[] elements = text.Split(',');
		T[] values = new T[elements.Length];

		for(int i = 0; i < elements.Length; ++i)
		{
			if(typeof(T).IsEnum)
			{
				// Enums are parsed by member name, case-sensitively, and an unknown name throws
				// ArgumentException.
				values[i] = (T)Enum.Parse(typeof(T), elements[i]);
			}
			else
			{
				// Other types throw FormatException on text they cannot convert.
				values[i] = (T)Convert.ChangeType(elements[i], typeof(T), CultureInfo.InvariantCulture);
			}
		}

		return(values);
	}
}
