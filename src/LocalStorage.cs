/*
 * Stores and reads typed key-value data by forwarding each call to MySharedPreferencesCall, with
 * every getter passing a fixed default (0, 0.0f, an empty string or false). StorageSave calls
 * Commit on that same backend. Key-chain calls go to the AndroidDeviceInfo singleton. StorageLoad
 * and CallUrlScheme only log, and GetBundleVersion and GetBuildDate always return null.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class LocalStorage
{
	[DllImport ("__Internal", EntryPoint = "_GetArchiveBool")]
	private static extern bool _GetArchiveBool (string key);


	/* ローカルストレージに変数を保存する */
	public static void StorageSetInt ( string key, int num )
	{
		MySharedPreferencesCall.putInt( key, num );
	}

	/* ローカルストレージから変数を取得する */
	public static int StorageGetInt ( string key )
	{
		// Passes 0 as the default argument to getInt and returns whatever getInt gives back.
		int num = 0;
		num = MySharedPreferencesCall.getInt( key , num );
		return num;
	}

	/* ローカルストレージに変数を保存する */
	public static void StorageSetFloat ( string key, float num )
	{
		MySharedPreferencesCall.putFloat( key, num );
	}

	/* ローカルストレージから変数を取得する */
	public static float StorageGetFloat ( string key )
	{
		return MySharedPreferencesCall.getFloat( key, 0.0f);
	}

	/* ローカルストレージに変数を保存する */
	public static void StorageSetString ( string key, string str )
	{
		MySharedPreferencesCall.putString( key, str );
	}

	/* ローカルストレージから変数を取得する */
	public static string StorageGetString ( string key )
	{
		string str = null;
		// The empty-string default is mapped to null below, so a stored empty string and a missing
		// key both reach callers as null.
		str = MySharedPreferencesCall.getString ( key, string.Empty) ;
		if ( str == null || str.Length == 0 )
		{
			return null;
		}
		return str;
	}

	public static void StorageSetBool ( string key, bool flag )
	{
		MySharedPreferencesCall.putBoolean( key, flag );

	}

	public static bool StorageGetBool ( string key )
	{
		return MySharedPreferencesCall.getBoolean(key, false);
	}

	public static void StorageSave()
	{
		MySharedPreferencesCall.Commit();
	}

	public static void StorageLoad()
	{
		Debug.Log( ">StorageLoad() is iOS only." );
	}

	public static void CallUrlScheme ( string url)
	{
		Debug.Log( ">CallUrlScheme() is iOS only." );
	}
	
	public static void SetKeyChainItem  (string key, string msg, string app_name )
	{
		Debug.Log(">---- Android save data to SDcard-storage");
		// Only key and msg are passed on to SetKeyChain.
		Singleton<AndroidDeviceInfo>.Instance.SetKeyChain(key,msg);
	}
	
	public static string GetKeyChainItem  (string key )
	{
		string msg = null;
		
		msg = Singleton<AndroidDeviceInfo>.Instance.GetKeyChain(key);
		// Null and zero-length results both return null, each with its own warning log, so callers
		// only need a null check.
		if( msg != null) {
			if ( msg.Length <= 0) {
				msg = null;
				Debug.LogWarning(">GetKeyChain is no word.");
			} else {
				Debug.LogWarning(">GetKeyChain is set.");
			}
		} else {
			Debug.LogWarning(">GetKeyChain is NULL.");
		}
		
		return msg;
	}
	
	public static void DeleteKeyChainItem ( string key )
	{
		Singleton<AndroidDeviceInfo>.Instance.DeleteKeyChain(key);
	}

	public static string GetBundleVersion ()
	{
		string ver_string = "Ver";
		// The "Ver" assignment is overwritten here, so the method always returns null.
		ver_string = null;
		return ver_string;
	}
	
	public static string GetBuildDate ()
	{
		string data_txt = null;
		data_txt = null;
		return data_txt;
	}
}
