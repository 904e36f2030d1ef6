/*
 * Keeps save values per key through DeviceInfoUtility's key-chain calls, and encrypts them with
 * Rijndael when a password is set. InitLocalSaveStorage must run first. It initialises
 * DeviceInfoUtility, builds the storage path list and sets the password that CreateRijndaelManaged
 * reads for Encrypt and Decrypt. SaveKeyData, LoadKeyData and DeleteKeyData each call
 * IsStorageActive first. That call re-runs UpdateExStoragePath, and the operation goes ahead only
 * when the external storage state reports mounted.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;

/// <summary>
/// ゲームデータのセーブ用に、外部ストレージを制御する
/// </summary>
public class LocalSaveStorage : Singleton<LocalSaveStorage>
{		
	/// <summary>
	/// Rebuilt on every UpdateExStoragePath call, it holds the path strings from DeviceInfoUtility
	/// in the order they were returned.
	/// </summary>
	private ArrayList m_ExStoragePaths;

	private string mFilePath = null;
	/// <summary>
	/// Set to the first entry of m_ExStoragePaths, or left null when no paths were returned;
	/// IsStorageActive reads it only for its log line.
	/// </summary>
	private string mExDataPath = null;
	private readonly string DIR_NAME = "/.acq-divinegate";
	private readonly string mFileName	= "KeychainServices";
	/// <summary>
	/// Empty until InitLocalSaveStorage runs; while it is null or empty, SaveKeyData and
	/// LoadKeyData pass values through with no encryption.
	/// </summary>
	private string mPassWord = string.Empty;

	/// <summary>
	/// セーブデータ読込み初期化
	/// </summary>
	public void InitLocalSaveStorage(string password)
	{
		// DeviceInfoUtility is initialised before the path update below, which queries it.
		DeviceInfoUtility.Init();
		UpdateExStoragePath();
		mPassWord = password;
	}

	/// <summary>
	/// ストレージパスがアクティブかどうか
	/// </summary>
	/// <returns>The storage active.</returns>
	public bool IsStorageActive()
	{
		bool bResult = false;
		// Paths are queried again on every call, so each save, load or delete also repeats
		// FileInit.
		UpdateExStoragePath();
		if(mExDataPath != null && mExDataPath.Length > 0)
		{
			Debug.Log(">ExStorege is active!! / " + mExDataPath);
		}	
		
		string strExState = DeviceInfoUtility.GetExStorageState ();
		// The result depends only on this state string containing "mounted" anywhere; the path
		// list above affects only the log.
		if(strExState.Contains("mounted"))
		{
			string strDirPath = DeviceInfoUtility.GetExDirPath () + DIR_NAME;
			// The directory is created on every successful check, before true is returned.
			DeviceInfoUtility.CreateDir(strDirPath);
			bResult = true;
		}

		return bResult;
	}

	/// <summary>
	/// セーブデータ保存実行
	/// </summary>
	/// <param name="key">Key.</param>
	public  void SaveKeyData(string key, string item, string app_name)
	{
		//パスワードは念のためチェック
		if(mPassWord != null && mPassWord.Length > 0)
		{
			// With a password set, a null item throws from Encoding.UTF8.GetBytes, and this
			// happens before the storage check runs.
			item = Encrypt(item);
		}

		//外部ストレージが利用出来ない場合は保存処理は行わない
		if(IsStorageActive())
		{
			DeviceInfoUtility.SetKeyChain (key, item);
		}
	}

	/// <summary>
	/// セーブデータ読込み実行
	/// </summary>
	/// <returns>The value of the key.</returns>
	/// <param name="key">Key.</param>
	public string LoadKeyData(string key)
	{
		string strBuf = null;

		if(IsStorageActive())
		{
			strBuf = DeviceInfoUtility.GetKeyChain (key);
		}

		// Decrypt expects Base64 written by Encrypt under the same password; a value stored with
		// no password can throw FormatException or CryptographicException here.
		if(strBuf != null && mPassWord != null && mPassWord.Length > 0)
		{
			strBuf = Decrypt(strBuf);
		}

		// Null when storage is inactive or when GetKeyChain returned null.
		return strBuf;
	}

	/// <summary>
	/// セーブデータ削除実行
	/// </summary>
	/// <param name="key">Key.</param>
	public void DeleteKeyData(string key)
	{
		if(IsStorageActive())
		{
			DeviceInfoUtility.DeleteKeyChain (key);
		}
	}

	/// <summary>
	/// セーブストレージUpdate
	/// </summary>
	public void UpdateExStoragePath()
	{
		mFilePath = null;
		mExDataPath = null;

		string[] rStrs = DeviceInfoUtility.GetExStoragePaths ();

		Debug.Log("LOGSTORAGE:UpdateExStoragePath");
		for(int i = 0;i < rStrs.Length;++i)
		{
			Debug.Log("LOGSTORAGE:" + i.ToString() + " : " + rStrs[i]);
		}

		// The list is created once, then cleared and refilled, so after this call it matches rStrs
		// entry for entry.
		if(m_ExStoragePaths == null)
		{	
			m_ExStoragePaths = new ArrayList();
		}

		if(m_ExStoragePaths.Count > 0)
		{
			m_ExStoragePaths.Clear();
		}

		for(int i = 0;i < rStrs.Length;++i)
		{
			m_ExStoragePaths.Add(rStrs[i]);
		}

		if(m_ExStoragePaths.Count > 0)
		{
			// When no paths were returned, mExDataPath keeps the null set at the top of the
			// method.
			mExDataPath = m_ExStoragePaths[0].ToString();		
		}

		// Built from GetExDirPath, not from the first entry of m_ExStoragePaths.
		mFilePath = DeviceInfoUtility.GetExDirPath () + DIR_NAME;

		if(mFilePath != null)
		{
			DeviceInfoUtility.FileInit (mFileName, mFilePath);
		}
	}

	/// <summary>
	/// 文字列暗号化
	/// </summary>
	/// <param name="encSource"></param>
	/// <returns></returns>
	public string Encrypt(string encSource)
	{
		// Key and IV come from mPassWord, so Encrypt and Decrypt undo each other only when both
		// run under the same password.
		RijndaelManaged rijndael = CreateRijndaelManaged();
		ICryptoTransform encryptor = rijndael.CreateEncryptor();

		byte[] encBytes = Encoding.UTF8.GetBytes(encSource);
		// CBC with PKCS7 pads the input to whole 16-byte blocks: 5 UTF-8 bytes become 16
		// ciphertext bytes (24 Base64 characters), and exactly 16 bytes gain a full padding block,
		// giving 32 bytes (44 characters).
		byte[] decBytes = encryptor.TransformFinalBlock(encBytes, 0, encBytes.Length);

		encryptor.Dispose();

		return Convert.ToBase64String(decBytes);
	}
	

	/// <summary>
	/// 文字列復号化
	/// </summary>
	/// <param name="decSource"></param>
	/// <returns></returns>
	public string Decrypt(string decSource)
	{
		RijndaelManaged rijndael = CreateRijndaelManaged();
		ICryptoTransform desrptor = rijndael.CreateDecryptor();
		// Throws FormatException when the input is not valid Base64.
		byte[] decBytes = Convert.FromBase64String(decSource);
		byte[] encBytes = desrptor.TransformFinalBlock(decBytes, 0, decBytes.Length);
		
		desrptor.Dispose();

		return Encoding.UTF8.GetString(encBytes);
	}

	public RijndaelManaged  CreateRijndaelManaged()
	{
		RijndaelManaged rijndael = new RijndaelManaged();
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.Mode = CipherMode.CBC;
		
		byte[] salt = Encoding.UTF8.GetBytes("SALT_PLACEHOLDER");
		// PBKDF2 with 1000 iterations over the password and a fixed salt, so the same password
		// always yields the same key and IV.
		Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(mPassWord, salt, 1000);
		// RijndaelManaged defaults to a 256-bit key and a 128-bit block, so 32 key bytes are drawn
		// first and the next 16 bytes of the same stream become the IV; swapping these two calls
		// would change both values.
		rijndael.Key = deriveBytes.GetBytes(rijndael.KeySize / 8);
		rijndael.IV = deriveBytes.GetBytes(rijndael.BlockSize / 8);
		
		return rijndael;
		
	}
}
