/*
 * Identity of this install: GetUserUniqueID gives an ID made at the first call and kept in
 * PlayerPrefs, so it stays the same across runs until the preferences are wiped.
 */
using System;
using UnityEngine;

public static class SecurityUtils
{
	private const string USER_UNIQUE_ID_KEY = "SecurityUtils.UserUniqueID";

	public static string GetUserUniqueID()
	{
		string id = PlayerPrefs.GetString(USER_UNIQUE_ID_KEY, string.Empty);
		if (string.IsNullOrEmpty(id))
		{
			id = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(USER_UNIQUE_ID_KEY, id);
			PlayerPrefs.Save();
		}
		return id;
	}
}
