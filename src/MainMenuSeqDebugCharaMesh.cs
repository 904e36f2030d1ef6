/*
 * Debug screen that steps through the master character list and shows each character's mesh, name
 * and icon. Start adds an AssetAutoSetCharaMesh component to this object and turns on its mesh
 * scale-up flag. Next and Prev releases in Update call SetupChara, which removes the previous
 * mesh, wraps the index and hands the fix_id to that component. Every page switch removes the
 * mesh, and activation loads index 1.
 */
using UnityEngine;

// @note カードの操作テスト画面
public class MainMenuSeqDebugCharaMesh : MainMenuSeq
{
	private const int LINKER_NEXT = 0;
	private const int LINKER_PREV = 1;
	private const int LINKER_MAX = 19;
	
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
	
	private int m_AccessCharaNum;
	private AssetAutoSetCharaMesh m_AssetAutoSet;
		
	private int m_DeleteCount;
	
	protected override void Start()
	{
		base.Start();
		
		m_LinkerObject[LINKER_NEXT] = UnityUtil.GetChildNode( this.gameObject, "ButtonNext" );
		m_LinkerObject[LINKER_PREV] = UnityUtil.GetChildNode( this.gameObject, "ButtonPrev" );
		
		m_AssetAutoSet =  base.gameObject.AddComponent<AssetAutoSetCharaMesh>();
		m_AssetAutoSet.m_AssetBundleMeshScaleUp = true;
	}

	public void Update()
	{
		if ( !PageSwitchUpdate() )
			return;
		
		// Input waits while any asset bundle is loading, so taps made during a load are not acted
		// on.
		if (Singleton<AssetBundleManager>.Instance!=null && Singleton<AssetBundleManager>.Instance.ChkLoading() )
			return;
		
		//=====================================
		if ( Input2DManager.Instance != null && Input2DManager.Instance.m_TouchObjectRelease!=null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
		{
			if ( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_NEXT] )
				m_AccessCharaNum = SetupChara( m_AccessCharaNum + 1 );
			if ( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PREV] )
				m_AccessCharaNum = SetupChara( m_AccessCharaNum - 1 );
		}
	}
	
	protected override void PageSwitchSetting( bool bActive, bool bBack )
	{
		base.PageSwitchSetting( bActive, bBack );
		
		DestroyObject();
		
		if ( !bActive )
			return;
		
		m_AccessCharaNum = SetupChara(1);
	}
	
	private void DestroyObject()
	{
		if ( m_AssetAutoSet !=null )
		{
			m_AssetAutoSet.DestroyCharaMesh();
		}
	}
	
	/// <summary>
	/// Removes the current mesh first, so even a call that returns -1 leaves no mesh. The index
	/// wraps so 0 is never shown: past the end gives 1, at or below 0 gives the last index; -1
	/// means no master data or a null entry.
	/// </summary>
	private int SetupChara( int nAccess )
	{
		DestroyObject();
		
		if ( Singleton<AssetBundleManager>.Instance!=null && !Singleton<AssetBundleManager>.Instance.ChkLoading() )
		{
			Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
		}
		
		if ( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara == null ||
			 Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length <= 0 )
		{
			return -1;
		}
		
		// @master チャラ表示チェック
		if ( nAccess >= Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length )
			nAccess = 1;
		if ( nAccess <= 0 )
			nAccess = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length - 1;
		
		
		MasterDataParamChara charaparam = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[nAccess];
		if ( charaparam == null )
		{
			return -1;
		}
		
		// charaname 反映
		GameObject objCharaName = UnityUtil.GetChildNode( this.gameObject, "CharaName" );
		UnityUtil.SetUILabelValue( objCharaName, "No."+charaparam.fix_id + " , " +charaparam.name );
		
		GameObject objCharaIcon = UnityUtil.GetChildNode( this.gameObject, "CharaIcon" );
		// The icon atlas and sprite name both come from the fix_id, not from the array index.
		UIAtlas icon_atla = ResidentResourceUtil.GetCharaIconAtlas( charaparam.fix_id, false );
		string str_sprite = ResidentResourceUtil.GetCharaIconSpriteName( charaparam.fix_id );
		UnityUtil.SetUIAtlasSprite( objCharaIcon, icon_atla, str_sprite );
		
		//カードモデルTOP&Pos向け
		m_AssetAutoSet.SetCharaID( charaparam.fix_id, true );
		
		return nAccess;
	}
}
