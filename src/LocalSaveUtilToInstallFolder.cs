/*
 * Reads and writes whole files by name under Application.persistentDataPath, as UTF-8 text or raw
 * bytes; the string methods wrap the byte methods.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 端末のアプリ領域(Application.persistentDataPath)へのファイル保存。
/// One file per name; a name that cannot be read gives null, a write that fails gives false.
/// </summary>
public static class LocalSaveUtilToInstallFolder
{
	static private string GetPath(string strName)
	{
		return Path.Combine(Application.persistentDataPath, strName);
	}

	static public string Load(string strName)
	{
		byte[] bin = LoadByte(strName);
		if (bin == null)
		{
			return null;
		}
		return System.Text.Encoding.UTF8.GetString(bin);
	}

	static public byte[] LoadByte(string strName)
	{
		try
		{
			string strPath = GetPath(strName);
			// A missing file gives null without an exception; only IOException is caught, so other
			// exceptions propagate.
			if (File.Exists(strPath) == false)
			{
				return null;
			}
			return File.ReadAllBytes(strPath);
		}
		catch (IOException)
		{
			return null;
		}
	}

	static public bool Save(string strName, string strData)
	{
		// Null text is saved as an empty file.
		return SaveByte(strName, System.Text.Encoding.UTF8.GetBytes(strData ?? string.Empty));
	}

	static public bool SaveByte(string strName, byte[] data)
	{
		try
		{
			// Creates the folder if needed; null data writes an empty file.
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllBytes(GetPath(strName), data ?? new byte[0]);
			return true;
		}
		catch (IOException)
		{
			return false;
		}
		catch (System.UnauthorizedAccessException)
		{
			return false;
		}
	}
}
