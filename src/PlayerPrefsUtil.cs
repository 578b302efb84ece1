/*
 * Stores one login name in PlayerPrefs under a fixed key and reads it back, returning an empty
 * string in place of null.
 */
using UnityEngine;

public static class PlayerPrefsUtil
{
	static string lastLoginKey = "lastLogin";

	public static void SaveLastLogin( string name )
	{
		PlayerPrefs.SetString(lastLoginKey, name);
	}

	public static string GetLastLogin()
	{
		string temp = PlayerPrefs.GetString(lastLoginKey);
		if( temp == null )
		{
			return string.Empty;
		}
		return temp;
	}
}
