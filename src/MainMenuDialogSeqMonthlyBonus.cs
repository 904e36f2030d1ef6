/*
 * Fills and runs a monthly login bonus panel built from child objects of this GameObject. Start
 * looks up the children by name and caches their labels, which LayoutSwitchSetting later writes
 * to. On activation, LayoutSwitchSetting formats a month range from MainMenuParam.m_LoginLastDate.
 * It then picks a reward icon and message by the present type of the MasterDataPresent entry at
 * m_LoginLastIdx. Last, it shows a free message from the server's monthly list. Once the layout
 * switch is ready, Update ends the dialog on back input or when the OK button is released; only OK
 * increments m_LoginPresentDialogCount.
 */
using UnityEngine;

//----------------------------------------------------------------
// Dialog SEQ Build
//----------------------------------------------------------------
public class MainMenuDialogSeqMonthlyBonus : LayoutSwitchSeq 
{
	/// <summary>
	/// Indexes into m_LinkerObject. LINKER_MAX sizes the array, so a new slot needs its index below
	/// it and the maximum raised.
	/// </summary>
	private const int				LINKER_BUTTON_YES	= 0;
	private const int				LINKER_PRESENT_ICON	= 1;
	private const int				LINKER_PRESENT_MSG	= 2;
	private const int				LINKER_PAGE_MSG		= 3;
	private const int				LINKER_DATE_MSG		= 4;
	private const int				LINKER_FREE_MSG		= 5;
	private const int				LINKER_MAX			= 6;

	/// <summary>
	/// Filled by child name in Start and read through the LINKER_ constants.
	/// </summary>
	private UnityEngine.GameObject[] m_LinkerObject = new UnityEngine.GameObject[LINKER_MAX];

	/// <summary>
	/// Formatted month range, kept after being written to the date label.
	/// </summary>
	private string					m_strDateMsg = string.Empty;

	UILabel m_UIPresentMsg;
	UILabel m_UIFreeMsg;

	protected override void Start()
	{
		base.Start();

		//----------------------------------------------------------------
		//レイアウト変更コントローラ関連
		
		m_LinkerObject[LINKER_BUTTON_YES] = UnityUtil.GetChildNode( this.gameObject, "ButtonOK" );
		m_LinkerObject[LINKER_PRESENT_ICON] = UnityUtil.GetChildNode( this.gameObject, "PresentIcon" );
		m_LinkerObject[LINKER_DATE_MSG] = UnityUtil.GetChildNode( this.gameObject, "DateMsg" );
		m_LinkerObject[LINKER_PRESENT_MSG] = UnityUtil.GetChildNode( this.gameObject, "PresentMsg" );
		m_LinkerObject[LINKER_PAGE_MSG] = UnityUtil.GetChildNode( this.gameObject, "Message" );
		m_LinkerObject[LINKER_FREE_MSG] = UnityUtil.GetChildNode( this.gameObject, "FreeMsg" );

		// The present and free message labels are cached here so LayoutSwitchSetting can set their
		// text directly.
		m_UIPresentMsg = m_LinkerObject[LINKER_PRESENT_MSG].GetComponent<UILabel>();
		m_UIFreeMsg = m_LinkerObject[LINKER_FREE_MSG].GetComponent<UILabel>();


		//----------------------------------------------------------------
	}

	public void Update () 
	{
		if( LayoutSwitchUpdate() == false )
		{
			return;
		}

		//----------------
		//キャンセルボタン判定
		bool cancel_close = false;
		// Back input ends the dialog and clears m_IsDialog without touching the login present
		// counter.
		if( Input2DManager.Instance.m_BackButonInputTrigger )
		{
			cancel_close = true;
		}
		if( cancel_close == true )
		{
			MainMenuParam.m_IsDialog = false;

			//ダイアログ終了
			MainMenuDialogManager.Instance.DialogEnd();
			SoundUtil.PlaySE( SEID.SE_MENU_RET );
			return;
		}

		//----------------
		if( Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_BUTTON_YES] )
		{
			//ダイアログ終了
			MainMenuDialogManager.Instance.DialogEnd();
			SoundUtil.PlaySE( SEID.SE_MENU_OK );
			// Only the OK path increments the counter, one step per release of the OK button.
			MainMenuParam.m_LoginPresentDialogCount++;
			MainMenuParam.m_IsDialog = false;
			return; 
		}
	}

	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting( bActive );

		if( bActive == false )
		{
			return;
		}


		// Server monthly data; its monthly_list supplies the free message at the end.
		ServerDataDefine.PacketStructLoginMonthly monthlyBonus = UserDataAdmin.Instance.m_StructLoginMonthly;

		MasterDataPresent[] MasterDataPresent = MasterDataManager.Instance.m_MasterDataPresent;

		// Used directly as the index into the present master array for the reward shown.
		int monthlyCount = MainMenuParam.m_LoginLastIdx;
		string spriteName = string.Empty;
		string message = string.Empty;
		// 期間表示
		int startMonth = (int)MainMenuParam.m_LoginLastDate / 100 / 100 % 100;
		int endMonth = (int)MainMenuParam.m_LoginLastDate / 100 % 100;
		m_strDateMsg = string.Format( GameTextUtil.GetText("MONTHLY_BONUS_DIALOG_DATE_MSG"), startMonth, endMonth );
		UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_DATE_MSG], m_strDateMsg );
		// 報酬表示
		switch( (MasterDataDefineConvert.PresentType)MasterDataPresent[ monthlyCount ].present_type )
		{
		case MasterDataDefineConvert.PresentType.PRESENT_TYPE_UNIT:	
			{
				//----------------
				// 空画像にする場合
				UIAtlas uIAtlas = (UIAtlas)this.gameObject.GetComponent<UIAtlas>();
				UISprite uISprite = m_LinkerObject[LINKER_PRESENT_ICON].GetComponent<UISprite>();
				
				// A plain unit present shows the empty character icon from the resident unit icon
				// atlas and the none message. It also hides the page message object.
				uIAtlas = ResidentResourceManager.GetResourceAtlas( RESIDENT_RESOURCE.UNIT_ICON_0000_0199 );
				spriteName = "chara_icon_empty";
				// アトラス、スプライトを差し替えて変更
				uISprite.atlas = uIAtlas;
				//---------------
				
				message = string.Format( GameTextUtil.GetText("MONTHLY_BONUS_NONE") );

				// インフォメーションの". " にあたる部分の省略
				UnityUtil.SetObjectEnabled(m_LinkerObject[LINKER_PAGE_MSG], false);

				break;
			}
		case MasterDataDefineConvert.PresentType.PRESENT_TYPE_MONEY:	
			{
				//----------------
				UIAtlas uIAtlas = (UIAtlas)this.gameObject.GetComponent<UIAtlas>();
				UISprite uISprite = m_LinkerObject[LINKER_PRESENT_ICON].GetComponent<UISprite>();
				
				// Money, friend point, tip, stone and ticket presents take their icons from the
				// main menu atlas. present_param1 is formatted into the message as the amount.
				uIAtlas = SceneObjReferMainMenu.Instance.m_MainMenuAtlas;
				// アトラス、スプライトを差し替えて変更
				uISprite.atlas = uIAtlas;
				//---------------
				
				spriteName = "coin_icon";
				message = string.Format( GameTextUtil.GetText("MONTHLY_BONUS_COIN"), MasterDataPresent[ monthlyCount ].present_param1 );
				break;
			}
		case MasterDataDefineConvert.PresentType.PRESENT_TYPE_FP:	
			{
				//----------------
				UIAtlas uIAtlas = (UIAtlas)this.gameObject.GetComponent<UIAtlas>();
				UISprite uISprite = m_LinkerObject[LINKER_PRESENT_ICON].GetComponent<UISprite>();
				
				uIAtlas = SceneObjReferMainMenu.Instance.m_MainMenuAtlas;
				// アトラス、スプライトを差し替えて変更
				uISprite.atlas = uIAtlas;
				//---------------
				
				spriteName = "friend_point_icon";
				message = string.Format( GameTextUtil.GetText("MONTHLY_BONUS_FP"), MasterDataPresent[ monthlyCount ].present_param1 );
				break;
			}
		case MasterDataDefineConvert.PresentType.PRESENT_TYPE_TIP:	
			{
				//----------------
				UIAtlas uIAtlas = (UIAtlas)this.gameObject.GetComponent<UIAtlas>();
				UISprite uISprite = m_LinkerObject[LINKER_PRESENT_ICON].GetComponent<UISprite>();
				
				uIAtlas = SceneObjReferMainMenu.Instance.m_MainMenuAtlas;
				// アトラス、スプライトを差し替えて変更
				uISprite.atlas = uIAtlas;
				//---------------
				
				spriteName = "tip_icon";
				message = string.Format( GameTextUtil.GetText("MONTHLY_BONUS_TIP"), MasterDataPresent[ monthlyCount ].present_param1 );
				break;
			}
		case MasterDataDefineConvert.PresentType.PRESENT_TYPE_STONE:
			{
				//----------------
				UIAtlas uIAtlas = (UIAtlas)this.gameObject.GetComponent<UIAtlas>();
				UISprite uISprite = m_LinkerObject[LINKER_PRESENT_ICON].GetComponent<UISprite>();
				
				uIAtlas = SceneObjReferMainMenu.Instance.m_MainMenuAtlas;
				// アトラス、スプライトを差し替えて変更
				uISprite.atlas = uIAtlas;
				//---------------
				spriteName = "tip_icon";
				message = string.Format( GameTextUtil.GetText("MONTHLY_BONUS_TIP"), MasterDataPresent[ monthlyCount ].present_param1 );
				break;
			}
		case MasterDataDefineConvert.PresentType.PRESENT_TYPE_SOULCRYSTAL:
			{
				//----------------
				UIAtlas uIAtlas = (UIAtlas)this.gameObject.GetComponent<UIAtlas>();
				UISprite uISprite = m_LinkerObject[LINKER_PRESENT_ICON].GetComponent<UISprite>();

				uIAtlas = SceneObjReferMainMenu.Instance.m_MainMenuAtlas;
				// アトラス、スプライトを差し替えて変更
				uISprite.atlas = uIAtlas;
				//---------------

				spriteName = "divine1";
				message = string.Format( GameTextUtil.GetText("MONTHLY_BONUS_NONE") );
				break;
			}
		case MasterDataDefineConvert.PresentType.PRESENT_TYPE_COIN_TICKET:
			{	
				//----------------
				UIAtlas uIAtlas = (UIAtlas)this.gameObject.GetComponent<UIAtlas>();
				UISprite uISprite = m_LinkerObject[LINKER_PRESENT_ICON].GetComponent<UISprite>();
				
				uIAtlas = SceneObjReferMainMenu.Instance.m_MainMenuAtlas;
				// アトラス、スプライトを差し替えて変更
				uISprite.atlas = uIAtlas;
				//---------------

				spriteName = "casino_ticket";
				
				message = string.Format( GameTextUtil.GetText("MONTHLY_BONUS_TICKET"), MasterDataPresent[ monthlyCount ].present_param1 );
				break;
			}
		case MasterDataDefineConvert.PresentType.PRESENT_TYPE_UNIT_CNT:
			{	
				
				// For a unit count present, present_param1 is the unit id. The atlas, sprite name
				// and character name are all resolved from it, and the count shown is fixed at 1.
				uint unit_id = (uint)MasterDataPresent[ monthlyCount ].present_param1;

				UIAtlas uIAtlas = ResidentResourceUtil.GetCharaIconAtlas((uint)unit_id);
				spriteName = ResidentResourceUtil.GetCharaIconSpriteName((uint)unit_id);

				// アトラス、スプライトを差し替えて変更
				UISprite uISprite = m_LinkerObject[LINKER_PRESENT_ICON].GetComponent<UISprite>();
				uISprite.atlas = uIAtlas;

				string name = MasterDataUtil.GetCharaNameFromID( unit_id );

				message = string.Format( GameTextUtil.GetText("MONTHLY_BONUS_UNIT_CNT"), name, 1);
				break;
			}
		// An unlisted type leaves spriteName and message empty and the icon atlas unchanged.
		default:
			break;
		}

		// フリーメッセージ
		if( m_LinkerObject[LINKER_FREE_MSG] != null )
		{
			// The month value is clamped so the index stays inside the list. With 12 entries,
			// endMonth 12 or more reads index 11, and endMonth 5 reads index 4.
			if (endMonth >= monthlyBonus.monthly_list.Length)
			{
				endMonth = monthlyBonus.monthly_list.Length;
			}

			string tmpMsg = monthlyBonus.monthly_list[ endMonth - 1 ].message;
			m_UIFreeMsg.text = tmpMsg;
		}
		// プレゼントメッセージ
		if( m_LinkerObject[LINKER_PRESENT_MSG] != null )
		{
			m_UIPresentMsg.text = message;
		}
		// The sprite name is applied after each case has swapped the atlas, so the name is looked
		// up in the new atlas.
		UnityUtil.SetUIAtlasSprite( m_LinkerObject[LINKER_PRESENT_ICON], spriteName );

	}
}
