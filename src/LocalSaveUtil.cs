/*
 * Thin static wrappers over Unity's PlayerPrefs. The setters write a typed value under a key, and
 * the getters return the stored value, or the caller's fallback when the key is absent.
 * ExecDataSave flushes pending writes to disk. ExecDataDelete wipes every key and then calls
 * LocalSaveManager.SaveVersionSafety on the emptied store.
 */
using UnityEngine;

/// <summary>
/// セーブスクリプト実行ランチャー
/// </summary>
public static class LocalSaveUtil
{
	static public void ExecDataLoad()
	{
		Debug.Log(">Call LocalSaveUtil Load()");
	}

	static public void ExecDataRemove(string strKey)
	{
		Debug.Log(">Call LocalSaveUtil Delete ... " + strKey);
		PlayerPrefs.DeleteKey(strKey);
	}

	/// <summary>
	/// すべてのデータを削除
	/// </summary>
	static public void ExecDataDelete()
	{
		Debug.Log(">Call LocalSaveUtil Delete()");
		PlayerPrefs.DeleteAll();

		//バージョンチェック
		LocalSaveManager.SaveVersionSafety();
	}

	static public void ExecDataSave()
	{
		PlayerPrefs.Save();
	}	
	
	public static void SetValueBool(string strKey, bool bValue)
	{
		// Booleans are stored as the int 1 or 0 and read back by GetValueBool.
		PlayerPrefs.SetInt(strKey, bValue ? 1 : 0);
	}
	
	public static void SetValueInt(string strKey, int nValue)
	{
		PlayerPrefs.SetInt(strKey, nValue);
	}
	
	public static void SetValueFloat(string strKey, float fValue)
	{
		PlayerPrefs.SetFloat(strKey, fValue);
	}
	
	public static void SetValueString(string strKey, string strValue)
	{
		PlayerPrefs.SetString(strKey, strValue);
	}
	
	public static bool GetValueBool(string strKey, bool bSafeValue)
	{
		if(PlayerPrefs.HasKey(strKey))
		{
			// Only a stored 1 reads as true; any other int, such as 2 or -1, gives false.
			return (PlayerPrefs.GetInt(strKey) == 1) ? true : false ;
		}
		
		return bSafeValue;
	}
	
	public static int GetValueInt(string strKey, int nSafeValue)
	{
		// The fallback is used only when the key is missing, not when the stored value is 0 or
		// empty.
		if(PlayerPrefs.HasKey(strKey))
		{
			return PlayerPrefs.GetInt(strKey);
		}
		
		return nSafeValue;
	}
	
	public static float GetValueFloat(string strKey, float fSafeValue)
	{
		if(PlayerPrefs.HasKey(strKey))
		{
			return PlayerPrefs.GetFloat(strKey);
		}
		
		return fSafeValue;
	}
	
	public static string GetValueString(string strKey, string strSafeValue)
	{
		if(PlayerPrefs.HasKey(strKey))
		{
			return PlayerPrefs.GetString(strKey);
		}
		
		return strSafeValue;
	}
}
