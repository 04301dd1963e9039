using UnityEngine;

/// <summary>
/// The player's saved values, such as "ChefLevel" and "HeartCount", kept in PlayerPrefs so they
/// survive a restart. Nothing is cached here: every read goes to PlayerPrefs.
/// </summary>
public class UserData
{
	public DataValue GetValue(string key, DataValue defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		return PlayerPrefs.GetString(key);
	}

	public void SetValue(string key, DataValue value)
	{
		PlayerPrefs.SetString(key, (string)value);
		PlayerPrefs.Save();
	}
}
