/*
 * Queues textures by URL, loads them one at a time through the asset bundle manager, and reports
 * load status for each entry and for the whole list. ResourceLoadRequest adds an entry with a new
 * GUID load key, or returns the existing key when that URL is already queued. Each frame, Update
 * starts ResourceLoadMain for an entry that is not yet loaded. The shared m_NowLoading flag stops
 * a second coroutine from starting until the running one clears it. Callers then poll
 * CheckResourceLoaded with their key, or CheckResourceLoadedAll and CheckResourceLoadedAllProgress
 * for the whole list.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ガチャテクスチャ型
/// </summary>
public class GachaTextureStruct
{
	public string					name;								///< モジュール名自由に決め.
	public int						platform;							///< プラットフォーム.
	public string					load_id;							///< ロード識別キー.
	public bool						loaded;								///< ロード完了.
	public bool						tex_assine;							///< 設定済み.
	public uint						timing_start;						///< いつからか？.
	public uint						timing_end;							///< いつまでか？.
	public Texture2D				texture;							///< テクスチャ.
	public string					texURL;								///< テクスチャURL.
	public string					web_link;							///< WEBリンク（ランディングページ）.
	public string					app_name;							///< アプリケーション名.
	public string					app_scheme;							///< アプリケーションスキーム.
	public string					app_store;							///< アプリケーションストアリンク.																						
}	

/// <summary>
/// ガチャリソース Master
/// </summary>
public class GachaResourceMaster : Singleton<GachaResourceMaster>
{

	/// <summary>
	/// ローディング中かどうか
	/// </summary>
	public bool					m_NowLoading			= false;					///< ロード中.
	
	/// <summary>
	/// ガチャテクスチャ構造体リスト
	/// </summary>
	public TemplateList<GachaTextureStruct>	m_GachaTextureStructList	= new TemplateList<GachaTextureStruct>();	///< テクスチャ.
	
	// Use this for initialization.
	protected override void Start ()
	{
		// 親クラス呼び出し.
		base.Start();
	}

	/// <summary>
	/// Once a coroutine is started the flag is set, so the rest of this loop starts nothing. At
	/// most one load runs at a time, and entries are taken in list order.
	/// </summary>
	public void Update()
	{
		// ロードが許されているなら.
		for( int i = 0; i < m_GachaTextureStructList.m_BufferSize; i++ )
		{
			if( !m_NowLoading )
			{
				if( !m_GachaTextureStructList[i].loaded )
				{
					m_NowLoading = true;
					StartCoroutine(Singleton<GachaResourceMaster>.Instance.ResourceLoadMain(i));
				}
			}
		}
	}

	/// <summary>
	/// 現在ロード中のアイテムテクスチャに対して、指定名の画像があるかどうか
	/// </summary>
	public int CheckResourceLoaded(
		string strLoadID
	)
	{
		for( int i = 0; i < m_GachaTextureStructList.m_BufferSize; i++ )
		{
			// Stops at the first entry with this key. A matching entry that is still loading gives
			// -1, the same result as an unknown key.
			if( m_GachaTextureStructList[i].load_id == strLoadID )
			{
				if( m_GachaTextureStructList[i].loaded )
				{
					return i;
				}
				break;
			}
		}
		
		return -1;
	}

	
	/// <summary>
	/// 全てのテクスチャがロード済みかどうか
	/// </summary>
	public bool CheckResourceLoadedAll()
	{
		if( m_GachaTextureStructList == null )
		{
			return true;
		}
		
		// どれか１つでもロードしてないなら終了.
		for( int i = 0; i < m_GachaTextureStructList.m_BufferSize; i++ )
		{
			if( m_GachaTextureStructList[i].loaded == false )
			{
				return false;
			}
		}
		
		return true;
	}


	/// <summary>
	/// テクスチャのロード進捗（0～1）
	/// </summary>
	public float CheckResourceLoadedAllProgress()
	{
		// An empty list counts as complete, which also avoids dividing by zero below. For example,
		// 3 loaded out of 4 entries returns 0.75.
		if( m_GachaTextureStructList == null || m_GachaTextureStructList.m_BufferSize <= 0 )
		{
			return 1.0f;
		}
		
		// ロード済みの数を数える.
		int iNum = 0;
		for( int i = 0; i < m_GachaTextureStructList.m_BufferSize; i++ )
		{
			if( m_GachaTextureStructList[i].loaded )
			{
				iNum++;
			}
		}
		
		return (float)iNum / (float)m_GachaTextureStructList.m_BufferSize;
	}

	/// <summary>
	/// 指定名の画像の、読み込みリクエストをする
	/// </summary>
	public string ResourceLoadRequest(
		string strURL
	)
	{
		// 配列を全部チェック.
		for( int i = 0; i < m_GachaTextureStructList.m_BufferSize; i++ )
		{
			// Requests for a URL already in the list share its key, so one URL is loaded only
			// once.
			if( m_GachaTextureStructList[i].texURL == strURL )
			{
				return m_GachaTextureStructList[i].load_id;
			}
		}
		
		// それではここでアイテムを格納.
		GachaTextureStruct gachaItemTextureStracture	= new GachaTextureStruct();
		gachaItemTextureStracture.texURL		= strURL;						// テクスチャURL.

		// 雑に GUID 発行.
		gachaItemTextureStracture.load_id		
			= System.Guid.NewGuid().ToString(); // ロードキー.
		
		// ロードキューイング.
		m_GachaTextureStructList.Add( gachaItemTextureStracture );
		
		// 戻り値.
		return gachaItemTextureStracture.load_id;
	}

	/// <summary>
	/// 主処理
	/// </summary>
	public IEnumerator ResourceLoadMain( int nWorkIdx )
	{
		AssetBundleResource assetBundleResource
			= Singleton<AssetBundleManager>.Instance.Request(
				m_GachaTextureStructList[ nWorkIdx ].texURL,
				"ScratchTexture",
				ASSETBUNDLE_TAG.NONE,
				typeof(Texture)
			);


		while(true)
		{
			// Yields before the first check, so the result step is first read on the next frame.
			yield return 0;
			
			// ロード中は継続.
			if( assetBundleResource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_LOADING ||
				assetBundleResource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_INIT )
			{
				continue;
			}
			
			// 成功が失敗で分岐.
			if( assetBundleResource.m_ResultStep == ASSETBUNDLE_STEP.LOAD_SUCCESS )
			{
				// The cast leaves texture null when the result is not a Texture2D.
				m_GachaTextureStructList[ nWorkIdx ].texture
					= assetBundleResource.m_ResultObject as Texture2D;
			// ロード完了.
				m_GachaTextureStructList[ nWorkIdx ].loaded					= true;
				break;
			}
			else
			{
				Debug.LogError( "Scratch Texture Download Error! " + m_GachaTextureStructList[ nWorkIdx ].texURL );
				// A failed load is still marked loaded, with no texture. This lets the progress
				// checks reach completion and lets Update move on to the next entry.
				m_GachaTextureStructList[ nWorkIdx ].loaded					= true;
				break;
			}
		}
		// Clearing the flag here lets Update start the next pending entry.
		m_NowLoading = false;
	}
}
