/*
 * Shows the player's login bonus summary and goes back to the previous page on OK or the back
 * button. CreateLoginBonusMsg builds the text from shared MainMenuParam state: the total and chain
 * counts plus the m_LoginBonus entries. It is public static, so it can be called without this
 * page. PageSwitchSetting puts that text in the label on every activation, and Update watches
 * input after the page switch ends.
 */
using UnityEngine;


public class MainMenuSeqLoginBonus : MainMenuSeq {
	/// <summary>
	/// These are indices into m_LinkerObject, filled in Start, and LINKER_MAX sizes the array.
	/// </summary>
	private const int LINKER_OK				= 0;
	private const int LINKER_LOGINBONUS		= 1;
	private const int LINKER_DRAGGABLEPANEL = 2;
	private const int LINKER_MAX			= 3;
	private GameObject[]	m_LinkerObject	= new GameObject[LINKER_MAX];

	public MainMenuSeqLoginBonus() {
	}

	protected override void Start() {
		base.Start();

		m_LinkerObject[LINKER_OK]				= UnityUtil.GetChildNode(gameObject, "ButtonOK");
		m_LinkerObject[LINKER_LOGINBONUS]		= UnityUtil.GetChildNode(gameObject, "ElementLabel");
		m_LinkerObject[LINKER_DRAGGABLEPANEL]	= UnityUtil.GetChildNode(gameObject, "UIDraggablePanel");

		m_ResumePatchUpdateRequest = false;
	}

	public void Update() {
		if (PageSwitchUpdate() == false) {
			return;
		}

		// さかのぼる
		bool bRet = false;
		if (Input2DManager.Instance.m_BackButonInputTrigger == true) {
			bRet = true;
		}
		// The page closes only on a release over the OK button with
		// m_TouchObjectReleaseEqualTriger set.
		if (Input2DManager.Instance.m_TouchObjectRelease != null && Input2DManager.Instance.m_TouchObjectRelease == m_LinkerObject[LINKER_OK] && Input2DManager.Instance.m_TouchObjectReleaseEqualTriger == true) {
			bRet = true;
		}

		if (bRet == true) {
			SoundUtil.PlaySE(SEID.SE_MENU_OK);
			Singleton<MainMenuManager>.Instance.AddSwitchRequest(MAINMENU_SEQ.SEQ_SWITCH_PAGE, false, false);
			return;
		}
	}

	//--------------------------------------------------------------------------
	// ログインボーナス情報文字列生成
	//--------------------------------------------------------------------------
	public static string CreateLoginBonusMsg() {
		// Both section headers are formatted up front with the login counts. Each header appears
		// in the result only if a matching bonus entry is found.
		string TextMsg 		= string.Format(GameTextUtil.GetText("LOGINBONUS_TOTAL"), MainMenuParam.m_LoginTotal) + "\n";
		string ChainTextMsg = string.Format(GameTextUtil.GetText("LOGINBONUS_CHAIN"), MainMenuParam.m_LoginChain) + "\n";
		
		string EveryDayTextMsg = string.Empty;
		bool TotalFlg  = false;
		bool ChainFlg  = false;
		bool EveryFlg  = false;
		
		if (MainMenuParam.m_LoginBonus != null) {
			for(int bonusCount=0; bonusCount < MainMenuParam.m_LoginBonus.Length; bonusCount++){
				// Null entries and entries of type NONE are skipped, so they neither add lines nor
				// turn a section on.
				if( MainMenuParam.m_LoginBonus[bonusCount] == null || MainMenuParam.m_LoginBonus[bonusCount].type == MasterDataDefineLabel.LOGINBONUS_TYPE.NONE ){
					continue;
				}
				
				// 累計ログインボーナス
				if( MainMenuParam.m_LoginBonus[bonusCount].bonus_type == MasterDataDefineLabel.LOGINBONUS_BONUS_TYPE.TOTAL ){
					TotalFlg = true;
					switch( MainMenuParam.m_LoginBonus[bonusCount].type ){
					// Gold
					case MasterDataDefineLabel.LOGINBONUS_TYPE.MONEY:
					{
						TextMsg += string.Format(GameTextUtil.GetText("LOGINBONUS_TOTAL_MONEY"), MainMenuParam.m_LoginBonus[bonusCount].value) + "\n";
						break;
					}
					// スキルポイント
					case MasterDataDefineLabel.LOGINBONUS_TYPE.SKILLPOINT:
					{
						TextMsg += string.Format(GameTextUtil.GetText("LOGINBONUS_TOTAL_FP"), MainMenuParam.m_LoginBonus[bonusCount].value) + "\n";
						break;
					}
					// レアキャンディー
					case MasterDataDefineLabel.LOGINBONUS_TYPE.CBCOIN1:
					{
						TextMsg += string.Format(GameTextUtil.GetText("LOGINBONUS_TOTAL_STONE"), MainMenuParam.m_LoginBonus[bonusCount].value) + "\n";
						break;
					}
					// 豪華！レアキャンディーBOX
					case MasterDataDefineLabel.LOGINBONUS_TYPE.CBCOIN3:
					{
						// CBCOIN1 and CBCOIN3 share the STONE text, and both print the entry's
						// value.
						TextMsg += string.Format(GameTextUtil.GetText("LOGINBONUS_TOTAL_STONE"), MainMenuParam.m_LoginBonus[bonusCount].value) + "\n";
						break;
					}
					// ユニット
					case MasterDataDefineLabel.LOGINBONUS_TYPE.CHARA:
					{
						MasterDataParamChara MasterDataChara;
						// For CHARA the value is used as a character ID. A failed lookup adds no
						// line.
						MasterDataChara = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_LoginBonus[bonusCount].value);
						if (MasterDataChara != null) {
							TextMsg += string.Format(GameTextUtil.GetText("LOGINBONUS_TOTAL_UNIT"), MasterDataChara.name) + "\n";
						}
						break;
					}
					}
				}
				
				// 連続ログインボーナス
				if( MainMenuParam.m_LoginBonus[bonusCount].bonus_type == MasterDataDefineLabel.LOGINBONUS_BONUS_TYPE.INTERVAL1 ){
					ChainFlg = true;
					switch( MainMenuParam.m_LoginBonus[bonusCount].type ){
					// Gold
					case MasterDataDefineLabel.LOGINBONUS_TYPE.MONEY:
					{
						ChainTextMsg += string.Format(GameTextUtil.GetText("LOGINBONUS_CHAIN_MONEY"), MainMenuParam.m_LoginBonus[bonusCount].value) + "\n";
						break;
					}
					// スキルポイント
					case MasterDataDefineLabel.LOGINBONUS_TYPE.SKILLPOINT:
					{
						ChainTextMsg += string.Format(GameTextUtil.GetText("LOGINBONUS_CHAIN_FP"), MainMenuParam.m_LoginBonus[bonusCount].value) + "\n";
						break;
					}
					// レアキャンディー
					case MasterDataDefineLabel.LOGINBONUS_TYPE.CBCOIN1:
					{
						ChainTextMsg += string.Format(GameTextUtil.GetText("LOGINBONUS_CHAIN_STONE"), MainMenuParam.m_LoginBonus[bonusCount].value) + "\n";
						break;
					}
					// 豪華！レアキャンディーBOX
					case MasterDataDefineLabel.LOGINBONUS_TYPE.CBCOIN3:
					{
						ChainTextMsg += string.Format(GameTextUtil.GetText("LOGINBONUS_CHAIN_STONE"), MainMenuParam.m_LoginBonus[bonusCount].value) + "\n";
						break;
					}
					// ユニット
					case MasterDataDefineLabel.LOGINBONUS_TYPE.CHARA:
					{
						MasterDataParamChara MasterDataChara;
						MasterDataChara = MasterDataUtil.GetCharaParamFromID(MainMenuParam.m_LoginBonus[bonusCount].value);
						if (MasterDataChara != null) {
							ChainTextMsg += string.Format(GameTextUtil.GetText("LOGINBONUS_CHAIN_UNIT"), MasterDataChara.name) + "\n";
						}
						break;
					}
					}
				}
			}
		}
	
		// Sections are joined with "\n\n" after each section's own trailing newline, which leaves
		// two empty lines between them. For example, a TOTAL MONEY entry of 500 plus an INTERVAL1
		// SKILLPOINT entry give the total header and money line, the gap, then the chain header
		// and point line. With a null list or no matching entries, the result is an empty string.
		string TextString = string.Empty;
		if( TotalFlg == true ){
			if ( TextString.Length > 0 ){
				TextString += "\n\n";
			}
			TextString += TextMsg;
		}
		if( ChainFlg == true ){
			if ( TextString.Length > 0 ){
				TextString += "\n\n";
			}
			TextString += ChainTextMsg;
		}
		if( EveryFlg == true ){
			if ( TextString.Length > 0 ){
				TextString += "\n\n";
			}
			TextString += EveryDayTextMsg;
		}

		return TextString;
	}

	//--------------------------------------------------------------------------
	// ページ切り替え時のステートへの指定
	//--------------------------------------------------------------------------
	protected override void PageSwitchSetting(bool bActive, bool bBack) {
		base.PageSwitchSetting(bActive, bBack);
		if (bActive == false) {
			return;
		}

		MainMenuFixPlayerParam.UnderMsgRequest(Singleton<GameTextManager>.Instance.GetText("MM_UNDERMSG_LOGIN_BONUS"));
		MainMenuFixPlayerParam.CaptionRequest(MainMenuFixPlayerParam.CAPTION_STRING_DETAIL.CSD_LOGINBONUS, null);
		if (m_PageCurrentCt == 1) {
			// 情報画面の中身をリセット
			UnityUtil.SetDraggablePanelReset(UnityUtil.GetChildNode(gameObject, "UIDraggablePanel"));
		}

		// There is no early return on bBack here, so the text is rebuilt from the current
		// MainMenuParam state on every activation, including returns.
		string TextString = CreateLoginBonusMsg();
		UnityUtil.SetUILabelValue(m_LinkerObject[LINKER_LOGINBONUS], TextString);
		UnityUtil.SetDraggablePanelReset(m_LinkerObject[LINKER_DRAGGABLEPANEL]);
	}
}
