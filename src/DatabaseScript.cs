using UnityEngine;

/// <summary>
/// Stores each value in PlayerPrefs under its key's name; a missing one reads empty.
/// </summary>
public class DatabaseScript
{
	public static string GetData(PhoenixDatabaseKey.DatabaseKey key)
	{
		return PlayerPrefs.GetString(key.ToString());
	}

	public static void SetData(PhoenixDatabaseKey.DatabaseKey key, string value, bool save)
	{
		PlayerPrefs.SetString(key.ToString(), value);
		if (save)
		{
			PlayerPrefs.Save();
		}
	}
}
