// Stand-in for the ZPlayerPrefs plugin (encrypted PlayerPrefs): kept in PlayerPrefs, plainly.
using UnityEngine;

public static class ZPlayerPrefs
{
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static string GetString(string key) { return PlayerPrefs.GetString(key); }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
}
