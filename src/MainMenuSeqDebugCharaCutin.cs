/*
 * Debug screen for tuning the texture offset and tiling of each character's cut-in image and
 * comparing them with master data. Start finds the UI nodes, takes the material of the CutinChara
 * node and fills per-character offset and tiling arrays from the master values, which are stored
 * in thousandths. Each Update reads touches to step between characters, nudge or type values,
 * reset them or search by ID. It then pushes the current character's pair to the material's
 * _MainTex and rewrites the labels. SetupParty picks and wraps the character index and starts its
 * texture setup, and CheckParamMaster colours each label by whether it still matches master data.
 */
using System;
using UnityEngine;

public class MainMenuSeqDebugCharaCutin : MainMenuSeq
{
	/// <summary>
	/// Slot indices into m_LinkerObject; each slot holds the child node looked up by name in Start,
	/// and LINKER_MAX sizes the array.
	/// </summary>
	private const int LINKER_NEXT = 0;
	private const int LINKER_PREV = 1;
	private const int LINKER_OFFSET_X_ADD = 2;
	private const int LINKER_OFFSET_X_SUB = 3;
	private const int LINKER_OFFSET_Y_ADD = 4;
	private const int LINKER_OFFSET_Y_SUB = 5;
	private const int LINKER_TILING_ADD = 6;
	private const int LINKER_TILING_SUB = 7;
	private const int LINKER_OFFSET_X = 8;
	private const int LINKER_OFFSET_Y = 9;
	private const int LINKER_TILING_X = 10;
	private const int LINKER_TILING_Y = 11;
	private const int LINKER_OFFSET = 12;
	private const int LINKER_TILING = 13;
	private const int LINKER_CLEAR = 14;
	private const int LINKER_INPUT_X = 15;
	private const int LINKER_INPUT_Y = 16;
	private const int LINKER_INPUT_T = 17;
	private const int LINKER_INPUT_ENTER = 18;
	private const int LINKER_INPUT_ID = 19;
	private const int LINKER_SERACH_ENTER = 20;
	private const int LINKER_MAX = 21;
	
	private GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];
	
	private int m_AccessCharaNum;
	private int m_Count;
	private Material m_CharaMaterial;
	/// <summary>
	/// Step applied per frame while a slide button is held; Update grows it the longer the hold
	/// lasts and resets it to 0.001 once no slide button is held.
	/// </summary>
	private float m_DeltaCycle = 0.001f;
	/// <summary>
	/// Per-character texture offset and tiling, parallel to the master character array and indexed
	/// by m_AccessCharaNum, so edits to one character survive switching away and back while this
	/// object lives.
	/// </summary>
	private Vector2[] m_AdjustOffset;
	private Vector2[] m_AdjustTiling;
	private AssetAutoSetCharaTexture m_AssetAutoSet;
	//ラベル
	private UILabel m_OffsetLabelX;
	private UILabel m_OffsetLabelY;
	private UILabel m_TilingLabelX;
	private UILabel m_TilingLabelY;
	//直接入力
	private UILabel m_OffsetInputX;
	private UILabel m_OffsetInputY;
	private UILabel m_TilingInput;
	private UILabel m_InputID;
	
	protected override void Start()
	{
		base.Start();
		
		m_LinkerObject[LINKER_NEXT] = UnityUtil.GetChildNode( this.gameObject, "ButtonNext" );
		m_LinkerObject[LINKER_PREV] = UnityUtil.GetChildNode( this.gameObject, "ButtonPrev" );
		
		m_LinkerObject[LINKER_OFFSET_X_ADD] = UnityUtil.GetChildNode( this.gameObject, "ButtonSlideOffsetXAdd" );
		m_LinkerObject[LINKER_OFFSET_X_SUB] = UnityUtil.GetChildNode( this.gameObject, "ButtonSlideOffsetXSub" );
		m_LinkerObject[LINKER_OFFSET_Y_ADD] = UnityUtil.GetChildNode( this.gameObject, "ButtonSlideOffsetYAdd" );
		m_LinkerObject[LINKER_OFFSET_Y_SUB] = UnityUtil.GetChildNode( this.gameObject, "ButtonSlideOffsetYSub" );
		m_LinkerObject[LINKER_TILING_ADD] = UnityUtil.GetChildNode( this.gameObject, "ButtonSlideTilingAdd" );
		m_LinkerObject[LINKER_TILING_SUB] = UnityUtil.GetChildNode( this.gameObject, "ButtonSlideTilingSub" );
		m_LinkerObject[LINKER_OFFSET_X]   = UnityUtil.GetChildNode( this.gameObject, "ValueOffsetX" );
		m_LinkerObject[LINKER_OFFSET_Y]   = UnityUtil.GetChildNode( this.gameObject, "ValueOffsetY" );
		m_LinkerObject[LINKER_TILING_X]   = UnityUtil.GetChildNode( this.gameObject, "ValueTilingX" );
		m_LinkerObject[LINKER_TILING_Y]   = UnityUtil.GetChildNode( this.gameObject, "ValueTilingY" );
		m_LinkerObject[LINKER_OFFSET] = UnityUtil.GetChildNode( this.gameObject, "ValueOffset" );
		m_LinkerObject[LINKER_TILING] = UnityUtil.GetChildNode( this.gameObject, "ValueTiling" );
		
		m_LinkerObject[LINKER_INPUT_X]			= UnityUtil.GetChildNode( this.gameObject, "InputOffsetX" );
		m_LinkerObject[LINKER_INPUT_Y]			= UnityUtil.GetChildNode( this.gameObject, "InputOffsetY" );
		m_LinkerObject[LINKER_INPUT_T]			= UnityUtil.GetChildNode( this.gameObject, "InputTiling" );
		m_LinkerObject[LINKER_INPUT_ID]			= UnityUtil.GetChildNode( this.gameObject, "InputID" );
		m_LinkerObject[LINKER_INPUT_ENTER]  	= UnityUtil.GetChildNode( this.gameObject, "ButtonOffsetEnter" );
		m_LinkerObject[LINKER_SERACH_ENTER]  	= UnityUtil.GetChildNode( this.gameObject, "ButtonSerachEnter" );
		m_LinkerObject[LINKER_CLEAR]  			= UnityUtil.GetChildNode( this.gameObject, "ButtonOffsetClear" );
		
		// All material and texture work goes through this node; if it is missing, m_CharaMaterial
		// and m_AssetAutoSet stay null.
		GameObject objCutinChara = UnityUtil.GetChildNode( this.gameObject, "CutinChara" );
		if ( objCutinChara )
		{
			m_CharaMaterial = objCutinChara.renderer.material;
			m_AssetAutoSet 	= objCutinChara.AddComponent<AssetAutoSetCharaTexture>();
		}
		
		// Master offsets are integers in thousandths, so a stored 250 becomes 0.25 in texture
		// units. The arrays are sized once here, so master data must already be loaded before
		// Start runs.
		m_AdjustOffset = new Vector2[ Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length ];
		for( int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length; i++ )
		{
			m_AdjustOffset[i] = new Vector2(Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[i].img_cutin_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[i].img_cutin_offsetY * 0.001f);
		}
		
		m_AdjustTiling = new Vector2[ Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length ];
		for( int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length; i++ )
		{
			m_AdjustTiling[i] = new Vector2(Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[i].img_cutin_tiling * 0.001f, 1);
			// Tiling y is derived from x at a 9:60 ratio, so x = 1.2 gives y = 0.18; Update
			// reapplies this ratio every frame.
			m_AdjustTiling[i].y = m_AdjustTiling[i].x / 60 * 9;
		}
		
		// These lookups read m_LinkerObject, so they must run after the node lookups above.
		m_OffsetLabelX 	= m_LinkerObject[LINKER_OFFSET_X].GetComponent<UILabel>();
		m_OffsetLabelY 	= m_LinkerObject[LINKER_OFFSET_Y].GetComponent<UILabel>();
		m_TilingLabelX 	= m_LinkerObject[LINKER_TILING_X].GetComponent<UILabel>();
		m_TilingLabelY 	= m_LinkerObject[LINKER_TILING_Y].GetComponent<UILabel>();
		m_OffsetInputX	= m_LinkerObject[LINKER_INPUT_X].GetComponent<UILabel>();
		m_OffsetInputY  = m_LinkerObject[LINKER_INPUT_Y].GetComponent<UILabel>();
		m_TilingInput   = m_LinkerObject[LINKER_INPUT_T].GetComponent<UILabel>();
		m_InputID 		= m_LinkerObject[LINKER_INPUT_ID].GetComponent<UILabel>();
	}
	
	public void Update()
	{
		// Skips all input and redraw while the page transition runs, while an asset bundle is
		// loading, or when the touch manager is absent.
		if ( !PageSwitchUpdate() )
			return;
		
		if (Singleton<AssetBundleManager>.Instance!=null && Singleton<AssetBundleManager>.Instance.ChkLoading() )
			return;
		
		if ( Input2DManager.Instance == null )
			return;
		
		//=====================================
		if ( Input2DManager.Instance.m_TouchObjectRelease!=null && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
		{
			if ( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_NEXT] )
			{
				m_AccessCharaNum = SetupParty( m_AccessCharaNum + 1 );
				m_InputID.text = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[ m_AccessCharaNum ].fix_id.ToString();
			}
			if ( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_PREV] )
			{
				m_AccessCharaNum = SetupParty( m_AccessCharaNum - 1 );
				m_InputID.text = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[ m_AccessCharaNum ].fix_id.ToString();
			}
			
		}
		
		//=====================================
		bool bMove = false;
		if ( Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_OFFSET_X_SUB] )
		{
			m_AdjustOffset[m_AccessCharaNum].x += m_DeltaCycle;
			bMove = true;
		}
		if ( Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_OFFSET_X_ADD] )
		{
			m_AdjustOffset[m_AccessCharaNum].x -= m_DeltaCycle;
			bMove = true;
		}
		if ( Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_OFFSET_Y_SUB] )
		{
			m_AdjustOffset[m_AccessCharaNum].y += m_DeltaCycle;
			bMove = true;
		}
		if ( Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_OFFSET_Y_ADD] )
		{
			m_AdjustOffset[m_AccessCharaNum].y -= m_DeltaCycle;
			bMove = true;
		}
		
		if ( Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_TILING_SUB] )
		{
			m_AdjustTiling[m_AccessCharaNum].x += m_DeltaCycle;
			bMove = true;
		}
		if ( Input2DManager.Instance.m_TouchObject == m_LinkerObject[LINKER_TILING_ADD] )
		{
			m_AdjustTiling[m_AccessCharaNum].x -= m_DeltaCycle;
			bMove = true;
		}
		
		
		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_CLEAR] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger )
		{
			 AdjustClear();
		}
		
		// Typed values are raw texture units, not thousandths. Each field is parsed on its own, so
		// an unparsable field logs an error and leaves only that value unchanged.
		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_INPUT_ENTER] )
		{
			try
			{
				m_AdjustOffset[m_AccessCharaNum].x 		= float.Parse(m_OffsetInputX.text);
			}
			catch (System.FormatException)
			{
				Debug.LogError("X:No Value!");
			}
			try
			{
				m_AdjustOffset[m_AccessCharaNum].y 		= float.Parse(m_OffsetInputY.text);
			}
			catch (System.FormatException)
			{
				Debug.LogError("Y:No Value!");
			}
			try
			{
				m_AdjustTiling[m_AccessCharaNum].x 		= float.Parse(m_TilingInput.text);
			}
			catch (System.FormatException)
			{
				Debug.LogError("Scale:No Value!");
			}
		}
		
		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_SERACH_ENTER] )
		{
			try
			{
				// The typed number is a fix_id, not an index; GetFixID turns it into the array
				// index before SetupParty wraps it and loads that character.
				int AccessChara = GetFixID( int.Parse(m_InputID.text) );
				m_AccessCharaNum = SetupParty( AccessChara );
			}
			catch (System.FormatException)
			{
				Debug.LogError("ID is None!!");
			}
		}
		//=====================================
		m_AdjustTiling[m_AccessCharaNum].y = m_AdjustTiling[m_AccessCharaNum].x / 60 * 9;
		
		// At 60 fps deltaTime is about 0.0167, so the step grows by about 0.000167 per held frame
		// and reaches about 0.011 after one second of holding.
		if ( bMove )
		{
			m_DeltaCycle += Time.deltaTime * 0.01f;
		}else
		{
			m_DeltaCycle = 0.001f;
		}
		
		// The material shows the current character's edited values, not the master ones.
		m_CharaMaterial.SetTextureOffset( "_MainTex", m_AdjustOffset[m_AccessCharaNum] );
		m_CharaMaterial.SetTextureScale( "_MainTex", m_AdjustTiling[m_AccessCharaNum] );

		float OffX = m_AdjustOffset[m_AccessCharaNum].x;
		float OffY = m_AdjustOffset[m_AccessCharaNum].y;
		float Scale= m_AdjustTiling[m_AccessCharaNum].x;
		// The labels are built from absolute values with the sign added separately, so the integer
		// cast and digit arithmetic below work on non-negative numbers.
		OffX = 0 > OffX? OffX*=-1 : OffX;
		OffY = 0 > OffY? OffY*=-1 : OffY;
		Scale= 0 > Scale? Scale*=-1 : Scale;
		
		string str = "X:" + (m_AdjustOffset[m_AccessCharaNum].x < 0 ? "-" : string.Empty);
		string str1= "Y:" + (m_AdjustOffset[m_AccessCharaNum].y < 0 ? "-" : string.Empty);
		string str2= " :" + (m_AdjustTiling[m_AccessCharaNum].x < 0 ? "-" : string.Empty);

		// Writes the integer part and then three truncated decimals one digit at a time: -0.25
		// gives "X:-0.", then 2, 5 and 0, so "X:-0.250".
		str = str + (int)OffX + "." ;
		str += (int)((OffX * 10) % 10);
		str += (int)((OffX * 100) % 10);
		str += (int)((OffX * 1000)% 10);
		
		str1 = str1 + (int)OffY + "." ;
		str1 += (int)((OffY * 10) % 10);
		str1 += (int)((OffY * 100) % 10);
		str1 += (int)((OffY *1000)% 10);
		
		str2 = str2 + (int)Scale + "." ;
		str2 += (int)((Scale * 10) % 10);
		str2 += (int)((Scale * 100) % 10);
		str2 += (int)((Scale *1000)% 10);
		
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_OFFSET_X], str );
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_OFFSET_Y], str1 );
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_TILING_X], str2 );
		// The Y tiling label is blanked because y is derived from x, and only x is shown.
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_TILING_Y], " " );
		
		CheckParamMaster();
	}
	
	/// <summary>
	/// Scales each edited value back to thousandths, truncates it and compares it with the master
	/// integer: a match colours the label white, a mismatch red. For example 0.25 * 1000 = 250
	/// matches a master value of 250.
	/// </summary>
	private void CheckParamMaster()
	{
		int x = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessCharaNum].img_cutin_offsetX;
		
		if ( (int)(m_AdjustOffset[m_AccessCharaNum].x * 1000) == x )
		{
			m_OffsetLabelX.color = new Color(255,255,255);
		}else
		{
			m_OffsetLabelX.color = new Color(255,0,0);
		}
		
		int y = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessCharaNum].img_cutin_offsetY;
		if ( (int)(m_AdjustOffset[m_AccessCharaNum].y * 1000) == y )
		{
			m_OffsetLabelY.color = new Color(255,255,255);
		}else
		{
			m_OffsetLabelY.color = new Color(255,0,0);
		}
		
		int t = Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessCharaNum].img_cutin_tiling;
		if ( (int)(m_AdjustTiling[m_AccessCharaNum].x * 1000) == t )
		{
			m_TilingLabelX.color = new Color(255,255,255);
		}else
		{
			m_TilingLabelX.color = new Color(255,0,0);
		}
	}
	
	/// <summary>
	/// Restores the current character's values from master data. The tiling y set here is replaced
	/// by the x-derived ratio later in the same Update that calls this.
	/// </summary>
	private void AdjustClear()
	{
		m_AdjustOffset[m_AccessCharaNum] = new Vector2(Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessCharaNum].img_cutin_offsetX * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessCharaNum].img_cutin_offsetY * 0.001f);
		m_AdjustTiling[m_AccessCharaNum] = new Vector2(Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessCharaNum].img_cutin_tiling * 0.001f, Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[m_AccessCharaNum].img_cutin_tiling * 0.001f);
	}
	
	/// <summary>
	/// Every page switch clears the shown texture; only on activation does it load the character at
	/// index 1 and write "1" into the ID field.
	/// </summary>
	protected override void PageSwitchSetting( bool bActive, bool bBack )
	{
		base.PageSwitchSetting( bActive, bBack );
		
		DestroyObject();
		Debug.Log("ObjectDestroy");
		
		if ( !bActive )
			return;
		
		m_AccessCharaNum = SetupParty(1);
		
		m_InputID.text = "1";
	}
	
	private void DestroyObject()
	{
		if ( m_CharaMaterial!=null )
		{
			m_CharaMaterial.SetTexture( "_MainTex", null );
		}
	}
	/// <summary>
	/// Linear search for the array index whose fix_id equals nAccess; when none matches it logs an
	/// error and returns index 1.
	/// </summary>
	private int GetFixID( int nAccess )
	{
		for( int i = 0; i < Singleton<MasterDataManager>.Instance.m_MasterDataParamChara.Length; i++ )
		{
			if ( Singleton<MasterDataManager>.Instance.m_MasterDataParamChara[i].fix_id == nAccess )
				return i;
		}
		Debug.LogError("ID is None!");
		return 1;
	}
	
	/// <summary>
	/// Wraps the requested index and returns the one actually used, or -1 when master data is empty
	/// or the entry is null. Index 0 is never chosen: with 5 entries, asking for 5 gives 1 and
	/// asking for 0 gives 4.
	/// </summary>
	private int SetupParty( int nAccess )
	{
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
		
		// Pending bundle requests are cleared only when no load is in progress.
		if ( Singleton<AssetBundleManager>.Instance!=null && !Singleton<AssetBundleManager>.Instance.ChkLoading() )
		{
			Singleton<AssetBundleManager>.Instance.ClearAssetBundleRequest();
		}
		//カットインキャラ向け
		m_AssetAutoSet.SetCharaID( charaparam.fix_id );
		
		GameObject objCharaName = UnityUtil.GetChildNode( this.gameObject, "CharaName" );
		UnityUtil.SetUILabelValue( objCharaName, "No."+charaparam.fix_id + " , " +charaparam.name );
		
		//透過設定
		Texture text = Resources.Load("CardDM/Texture/alpha0") as Texture;
		// When the texture at this Resources path loads, it replaces whatever _MainTex held, so
		// the previous character's image is no longer on the material.
		if ( text!=null )
		{
			m_CharaMaterial.SetTexture("_MainTex", text);
		}
		
		UnityUtil.ResourceRefresh();
		
		return nAccess;
	}
}
