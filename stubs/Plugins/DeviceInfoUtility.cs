// Stands in for the native device-info plugin: a mounted external storage under the data folder, with a key store in a file there.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class DeviceInfoUtility
{
	private static string s_KeyFile = null;

	private static string ExRoot
	{
		get { return Path.Combine(Host.DataPath, "external"); }
	}

	public static void Init()
	{
		Directory.CreateDirectory(ExRoot);
	}

	public static string GetExStorageState()
	{
		return "mounted";
	}

	public static string[] GetExStoragePaths()
	{
		return new string[] { ExRoot };
	}

	public static string GetExDirPath()
	{
		return ExRoot;
	}

	/// <summary>A relative path is taken from the storage root.</summary>
	public static void CreateDir(string path)
	{
		Directory.CreateDirectory(Path.Combine(ExRoot, path));
	}

	public static void FileInit(string fileName, string dirPath)
	{
		Directory.CreateDirectory(dirPath);
		s_KeyFile = Path.Combine(dirPath, fileName);
	}

	private static Dictionary<string, string> ReadKeys()
	{
		if (s_KeyFile == null) FileInit("KeyChain", ExRoot);
		if (!File.Exists(s_KeyFile)) return new Dictionary<string, string>();
		return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(s_KeyFile));
	}

	private static void WriteKeys(Dictionary<string, string> keys)
	{
		File.WriteAllText(s_KeyFile, JsonSerializer.Serialize(keys));
	}

	public static void SetKeyChain(string key, string value)
	{
		Dictionary<string, string> keys = ReadKeys();
		keys[key] = value;
		WriteKeys(keys);
	}

	public static string GetKeyChain(string key)
	{
		string value;
		return ReadKeys().TryGetValue(key, out value) ? value : null;
	}

	public static void DeleteKeyChain(string key)
	{
		Dictionary<string, string> keys = ReadKeys();
		if (keys.Remove(key)) WriteKeys(keys);
	}
}
