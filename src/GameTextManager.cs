/*
 * Serves display strings by key, looking first in the master data text definitions and then in a
 * dictionary filled from a tab-separated text asset. Update loads that asset once, on its first
 * call, from the resident scene object. GetText and GetTextTry then read the dictionary through
 * the singleton Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameTextManager : Singleton<GameTextManager>
{
	private int m_TextCount;
	private Dictionary<string, string> m_TextList = new Dictionary<string, string>();

	
	private bool m_Setup;

	// Use this for initialization
	public GameTextManager () {
	}

	//! セットアップをしたかどうか
	public bool isSetup
	{
		get{ return m_Setup; }
	}

	//! テキスト数
	public int textCount
	{
		get{ return m_TextCount; }
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update () {
		// Setup is marked done even when the resident scene object is absent, so in that case the
		// asset is never loaded later.
		if( !m_Setup ){
			if( SceneObjReferResident.Instance != null ){
				SetupText(SceneObjReferResident.Instance.m_Text);
			}

			m_Setup = true;
		}
	}

	/// <summary>
	/// 外部 スクリプトから使ってテキストとかゲットするときに
	/// </summary>
	/// <returns>The text.</returns>
	/// <param name="strKey">String key.</param>
	public string GetText(string strKey)
	{
		// A null or empty key yields a single space rather than an error.
		if (strKey == null || strKey.Length <= 0) {
			return " "; 
		}

		string text = string.Empty;
		text = MasterDataUtil.GetTextDefinitionTextFromKey(strKey);
	
		// Master data wins; the dictionary is consulted only when it returns null or an empty
		// string.
		if (text == null || text.Length <= 0) {
			bool b_result = Instance.m_TextList.TryGetValue (strKey, out text);

			if (b_result) {
				return text;
			} else {
				Debug.LogError ("TextManager.GetText Key Search NG!! - [ " + strKey + " ] ");
				return "?????????????????????????";
			}
		};
		
		return text;
	
	}

	/// <summary>
	/// 指定したキーのメッセージが 取得出来たかどうか
	/// </summary>
	/// <returns><c>true</c>, if text try was gotten, <c>false</c> otherwise.</returns>
	/// <param name="strKey">String key.</param>
	/// <param name="strGetMsg">String get message.</param>
	public bool GetTextTry(string strKey, ref string strGetMsg)
	{
		// A key missing from both sources leaves strGetMsg null, because TryGetValue overwrites
		// it.
		strGetMsg = " "; 

		strGetMsg = MasterDataUtil.GetTextDefinitionTextFromKey(strKey);
		
		if (strGetMsg == null || strGetMsg.Length <= 0) {
			bool b_result = Instance.m_TextList.TryGetValue (strKey, out strGetMsg);
			
			if (b_result) {
				return true;
			} else {
				Debug.LogError ("TextManager.GetText Key Search NG!! - [ " + strKey + " ] ");
				return false;
			}
		};
		
		return true;
	}


	/// <summary>
	/// テキストをロードしてきてセットアップする
	/// </summary>
	/// <param name="cTextAsset">String text asset.</param>
	public void SetupText(TextAsset cTextAsset)
	{
		if( cTextAsset == null ){
			return;
		}

		// The layout is a count followed by key and value pairs: for 2, A, x, B, y the count is 2,
		// then i=0 adds A→x and i=2 adds B→y.
		string[] szTextList = cTextAsset.text.Split('\t');
		
		m_TextCount = int.Parse(szTextList[0]);

		for( int i=0; i<(m_TextCount*2); i+=2 ){
			// Entries are added and never replaced, so a duplicate key is logged with its pair
			// index and skipped.
			try{
				m_TextList.Add( szTextList[i+1], szTextList[i+2] );
			}catch(System.ArgumentException){
				Debug.LogError("Error : "+i);
			}
		}

	}
	
}
