/*
 * Shows one gacha banner in the main menu: it binds to named child objects, requests the banner
 * image for a gacha master record, and crops that image onto a texture once it is loaded.
 * SetUpGachaData starts the load and sets the count mark. Update polls CheckResourceLoad each
 * frame until the load finishes, then shows the button and the image. The caller polls
 * CheckHitObject with a tutorial flag. It responds only after loading, and opens either the web
 * detail dialog or the gacha dialog.
 */
using UnityEngine;
using System;

public class MainMenuPartsGachaItem : MonoBehaviour 
{
	private const int LINKER_GACHA_BUTTON_ROOT     = 0;
	private const int LINKER_GACHA_DETAIL   	   = 1;
	private const int LINKER_GACHA_PLAY        	   = 2;
	private const int LINKER_GACHA_COUNT_MARK      = 3;
	private const int LINKRE_GACHA_IMAGE      	   = 4;
	
	private const int LINKER_MAX                   = 5;
	
	/// <summary>
	/// Indexed by the LINKER constants and filled once by SetUpObjectLinker.
	/// </summary>
	private UnityEngine.GameObject[]      	m_LinkerObject = new UnityEngine.GameObject[LINKER_MAX];
	private bool							m_ObjLinked = false;
	/// <summary>
	/// Stays empty until SetUpGachaData requests a load; while it is empty, CheckResourceLoad does
	/// nothing.
	/// </summary>
	private string							m_ResourceLoadID = string.Empty;
	private UILabel							m_CountLabel = null;
	private bool							m_ResourceLoadFinish = false;
	private MasterDataGacha					m_MasterData = null;
	private UInt32							m_GachaCount = 0;

	
	public void Start()
	{
		SetUpObjectLinker();
	}

	public void Update()
	{
		CheckResourceLoad();
	}
	
	/// <summary>
	/// Guarded by m_ObjLinked so that Start and SetUpGachaData can both call it in either order;
	/// the second call returns at once.
	/// </summary>
	public void SetUpObjectLinker()
	{
		if(m_ObjLinked == true)
		{
			return;
		}

		m_LinkerObject[LINKER_GACHA_BUTTON_ROOT]   = UnityUtil.GetChildNode( this.gameObject, "ButtonRoot" );
		m_LinkerObject[LINKER_GACHA_DETAIL]        = UnityUtil.GetChildNode( this.gameObject, "ButtonDetail" );
		m_LinkerObject[LINKER_GACHA_PLAY]          = UnityUtil.GetChildNode( this.gameObject, "ButtonOK" );
		m_LinkerObject[LINKER_GACHA_COUNT_MARK]    = UnityUtil.GetChildNode( this.gameObject, "CountMark" );
		m_LinkerObject[LINKRE_GACHA_IMAGE]         = UnityUtil.GetChildNode( this.gameObject, "URLTexture" );

		// Adding a UILabel when MarkNum has none makes sure m_CountLabel can be written in
		// SetUpGachaData.
		UnityEngine.GameObject countNode 	       = UnityUtil.GetChildNode( m_LinkerObject[LINKER_GACHA_COUNT_MARK], "MarkNum" );
		m_CountLabel = countNode.GetComponent<UILabel>();

		if(m_CountLabel == null)
		{
			m_CountLabel = countNode.AddComponent<UILabel>();
		}


		m_ObjLinked = true;
	}

	public void SetUpGachaData(MasterDataGacha GachaMaster)
	{
		if(GachaMaster == null)
		{
			return;	
		}
			
		// Linking here covers a call made before Start has run, because the count mark and label
		// are used just below.
		SetUpObjectLinker();

		m_MasterData = GachaMaster;
		m_ResourceLoadID = Singleton<GachaResourceMaster>.Instance.ResourceLoadRequest( m_MasterData.url_img );

				
		m_GachaCount = MasterDataUtil.GetGachaCountFromMaster( m_MasterData );
		// A count of zero hides the count mark; any positive count is shown as its number.
		if(m_GachaCount > 0)
		{
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_GACHA_COUNT_MARK], true );
			m_CountLabel.text = m_GachaCount.ToString();
		}
		else
		{
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_GACHA_COUNT_MARK], false );
		}

	}
	
	/// <summary>
	/// Toggles the button root and the image together; CheckResourceLoad calls this with true once
	/// loading is done.
	/// </summary>
	public void SetUIEnable(bool bEnable)
	{
		UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_GACHA_BUTTON_ROOT], bEnable );
		UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKRE_GACHA_IMAGE], bEnable );
	}
	
	private void CheckResourceLoad()
	{
		if(m_ResourceLoadFinish == true)
		{
			return;	
		}
				
		if(m_ResourceLoadID == string.Empty)
		{
			return;	
		}
		
		bool bLoadFinish = false;
		
		// A negative index means the image is not loaded yet; a non-negative one indexes the
		// manager's texture list read below.
		int CheckIndex = Singleton<GachaResourceMaster>.Instance.CheckResourceLoaded( m_ResourceLoadID );
		
		if(CheckIndex >= 0)
		{
			bLoadFinish = true;
		}
			
		if(bLoadFinish == true)
		{			
			GachaTextureStruct gachaNewNewsData = Singleton<GachaResourceMaster>.Instance.m_GachaTextureStructList[CheckIndex];
			if(gachaNewNewsData!=null)
			{
				Texture2D loadedTexture = gachaNewNewsData.texture;
				
				UITexture GachaTexture = m_LinkerObject[LINKRE_GACHA_IMAGE].GetComponent<UITexture>();
				// Each finished load gets a new material with this shader, so the texture is drawn
				// unlit with transparency.
				GachaTexture.material = new UnityEngine.Material( UnityEngine.Shader.Find( "Unlit/Transparent Colored" ) );
				GachaTexture.mainTexture = gachaNewNewsData.texture;
				
				float x = 0.0f;
				float y = 0.0f;
				float w = 1.0f;
				float h = 1.0f;
								
				// Textures at least 500 wide or 300 high are cropped by shrinking the UV rect, not
				// scaled. For a 1000x600 texture, w = 0.5, h = 0.5 and y = 0.5, so with Unity's
				// bottom-left UV origin the top-left 500x300 region is shown. A 400x200 texture
				// keeps the full 0,0,1,1 rect.
				if(loadedTexture.width >= 500)
				{
					w = 500.0f / loadedTexture.width;	
				}
				
				if(loadedTexture.height >= 300)
				{
					h = 300.0f / loadedTexture.height;	
					y = 1.0f - h;
				}
				
				
				
				GachaTexture.uvRect = new Rect(x,y,w,h);				
			}

			// The UI is enabled and polling stops whether or not a texture was applied above.
			SetUIEnable(true);
			m_ResourceLoadFinish = true;
		}
		
		
		
	}
	
	public bool IsFinishResouceLoad()
	{
		return m_ResourceLoadFinish;
	}
	
		
	/// <summary>
	/// Returns true only when this frame's released touch, with m_TouchObjectReleaseEqualTriger
	/// set, landed on a button this item handled. The detail button is ignored in the tutorial and
	/// needs a non-empty url_web.
	/// </summary>
	public bool CheckHitObject(bool bTutorial)
	{
		if(IsFinishResouceLoad() == false)
		{
			return false;	
		}
		
		if(Input2DManager.Instance.m_TouchObjectRelease != null)
		{
			if(Input2DManager.Instance.m_TouchObjectReleaseEqualTriger)
			{
				if( bTutorial == false &&  
					Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_GACHA_DETAIL] )
				{
					if(m_MasterData != null)
					{
						if( m_MasterData.url_web != null )
						{
							if( m_MasterData.url_web != string.Empty )
							{
								// The web view dialog reads its URL and back-key text from these
								// shared MainMenuParam fields, so they are set before DialogStart.
								MainMenuParam.m_DialogWebViewBackKey = "BTN_BACK_TOPPAGE_SCRATCH";
								MainMenuParam.m_DialogWebViewURL = m_MasterData.url_web;
								
								Singleton<MainMenuDialogManager>.Instance.DialogStart( MM_DIALOG.DIALOG_WEBVIEW_INFO );
								SoundUtil.PlaySE( SEID.SE_MENU_OK );
								
								return true;
							}
						}
					}
				}
				else if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_GACHA_PLAY] )
				{
					// Skipped while the gacha dialog is already open, so a second tap does not
					// start it again.
					if(Singleton<MainMenuDialogManager>.Instance.DialogActiveChk( MM_DIALOG.DIALOG_GACHA ) == false)
					{
						if(m_MasterData != null)
						{
							MainMenuParam.m_GachaID = m_MasterData.fix_id;
							// Stores the player's current flag_unit_get in MainMenuParam, next to
							// the gacha id, before the dialog starts.
							MainMenuParam.m_GachaPrevUnitGetFlag = Singleton<UserDataAdmin>.Instance.m_StructPlayer.flag_unit_get;
							
							bool bMaxUnit = false;
							
							if(Singleton< UserDataAdmin >.Instance.m_StructPlayer.unit_list.Length >= 1400)
							{
								bMaxUnit = true;	
							}
							
							if(m_GachaCount <= 0 || bMaxUnit)
							{
								Singleton<MainMenuDialogManager>.Instance.DialogStart( MM_DIALOG.DIALOG_GACHA );
								MainMenuParam.m_IsDialog = true;
							}
							else
							{
								Singleton<MainMenuDialogManager>.Instance.DialogStart( MM_DIALOG.DIALOG_GACHA );
								MainMenuParam.m_IsDialog = true;
							}
							
							SoundUtil.PlaySE( SEID.SE_MENU_OK );
							

							// If the tutorial is waiting on this tap step, the tap ends that step.
							if (Singleton<TutorialManager>.Instance != null) {
								if (Singleton<TutorialManager>.Instance.m_TutorialStepWork == TUTORIAL_STEP.STEP_NEW_7110_10_SCRATCH_TAP) {
									Singleton<TutorialManager>.Instance.TutorialStepEnd ();
								}
							}
							
							return true;
						}
					}
				}
			}
		}
		

		
		return false;
	}
		
	
}
