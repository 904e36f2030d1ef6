// Stands in for the Android shared-preferences plugin: values are kept in PlayerPrefs under their own key prefix.
using UnityEngine;

public class MySharedPreferencesCall
{
	private const string PREFIX = "SharedPreferences.";

	public static void putInt(string key, int value) { PlayerPrefs.SetInt(PREFIX + key, value); }
	public static int getInt(string key, int def) { return PlayerPrefs.GetInt(PREFIX + key, def); }
	public static void putFloat(string key, float value) { PlayerPrefs.SetFloat(PREFIX + key, value); }
	public static float getFloat(string key, float def) { return PlayerPrefs.GetFloat(PREFIX + key, def); }
	public static void putString(string key, string value) { PlayerPrefs.SetString(PREFIX + key, value); }
	public static string getString(string key, string def) { return PlayerPrefs.GetString(PREFIX + key, def); }
	public static void putBoolean(string key, bool value) { PlayerPrefs.SetInt(PREFIX + key, value ? 1 : 0); }
	public static bool getBoolean(string key, bool def) { return PlayerPrefs.GetInt(PREFIX + key, def ? 1 : 0) != 0; }
	public static void Commit() { PlayerPrefs.Save(); }
}
