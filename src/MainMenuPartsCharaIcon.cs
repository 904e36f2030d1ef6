/*
 * Drives one character icon. The base sprite comes from the character master data, and overlay
 * parts (level and plus labels, marks, names) are cloned on demand from prefabs held in
 * SceneObjReferMainMenu fields named after the icon size and the part name. Each part is cached by
 * name as a child: Set methods create or reuse it, and Del methods destroy it. Update advances a
 * timer that swaps the Level and Msg labels every two seconds while both exist.
 * UpdateVisibleSwitch hides the icon's content when a scroll panel moves it outside the clip
 * range.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using ServerDataDefine;

//----------------------------------------------------------------------------
//	メインメニュー：キャラアイコン
//	アイコン本体のスプライトと、上に重ねる付加パーツ（SceneObjReferMainMenu.m_CharaIconXXX_Add_YYY）を管理する
//----------------------------------------------------------------------------
public class MainMenuPartsCharaIcon : MonoBehaviour
{
	//	アイコンサイズ：付加パーツはサイズごとのプレハブを使う
	public enum CHARAICON
	{
		/// <summary>
		/// The digits after the five-character SIZE_ prefix are used twice: AddParts builds field
		/// names such as m_CharaIcon080_Add_Level from them, and UpdateVisibleSwitch parses them as
		/// a number, so SIZE_080 gives 80. A member without a numeric tail makes float.Parse throw.
		/// </summary>
		SIZE_051,
		SIZE_064,
		SIZE_080,
		SIZE_084,
		SIZE_090,
		SIZE_105,
	}

	//	助っ人の種類
	public enum FRIENDPOINT
	{
		PT_FRIEND,		// フレンドポイント
		PT_PREMIUM,		// フレンド（プレミアム）
		PT_SUPPORT,		// 助っ人
	}

	/// <summary>
	/// When both labels exist, the one shown flips every 2 seconds. At 3.1 s, 3.1 / 2 = 1.55, which
	/// truncates to 1, odd, so Msg shows. At 4.0 s the quotient is 2, even, so Level shows.
	/// </summary>
	private const float DRAW_MESSAGE_SPAN = 2.0f;	// レベル表示とプラス表示の切り替え間隔

	public CHARAICON	m_CharaIconType		= CHARAICON.SIZE_080;
	public string		m_CharaEmptySprite	= "chara_icon_empty";	// キャラ無しの時のスプライト
	public bool			m_bHasVisibleSwitch	= false;				// スクロール外で非表示にする

	/// <summary>
	/// The cache can hold objects destroyed from outside, so lookups also compare the stored object
	/// with null, which Unity reports for destroyed objects.
	/// </summary>
	private Dictionary<string, GameObject> m_AddParts = new Dictionary<string, GameObject>();
	private float		m_DrawMessageTime	= 0.0f;

	private GameObject	m_VisibleObject		= null;
	private UIPanel		m_VisiblePanel		= null;
	private float		m_VisibleBaseY		= 0.0f;
	private bool		m_Visible			= true;

	//----------------------------------------------------------------
	//	付加パーツ
	//----------------------------------------------------------------
	private GameObject AddParts(string strParts)
	{
		// A live cached part is returned as it is. Otherwise the prefab is found by reflection:
		// size SIZE_064 and part "Favorite" give the field m_CharaIcon064_Add_Favorite. GetField
		// without binding flags finds public fields only.
		GameObject cParts;
		if (m_AddParts.TryGetValue(strParts, out cParts) && cParts != null)
		{
			return cParts;
		}
		SceneObjReferMainMenu cRefer = SceneObjReferMainMenu.Instance;
		FieldInfo cField = typeof(SceneObjReferMainMenu).GetField("m_CharaIcon" + m_CharaIconType.ToString().Substring(5) + "_Add_" + strParts);
		GameObject cOrigin = (cRefer != null && cField != null) ? cField.GetValue(cRefer) as GameObject : null;
		if (cOrigin == null)
		{
			// このサイズには無いパーツ
			return null;
		}
		// The clone is named after the part and is enabled only while m_Visible is true, so a part
		// created while the icon is scrolled out stays hidden.
		cParts = Instantiate(cOrigin) as GameObject;
		cParts.name = strParts;
		cParts.transform.parent = transform;
		cParts.transform.localPosition = Vector3.zero;
		cParts.transform.localScale = Vector3.one;
		UnityUtil.SetObjectEnabled(cParts, m_Visible);
		m_AddParts[strParts] = cParts;
		return cParts;
	}

	private void AddPartsLabel(string strParts, string strText)
	{
		UnityUtil.SetUILabelValue(AddParts(strParts), strText);
	}

	private void DelParts(string strParts)
	{
		GameObject cParts;
		if (m_AddParts.TryGetValue(strParts, out cParts))
		{
			// The object is detached before Destroy because Destroy takes effect only at the end
			// of the frame. Until then the object would still be counted among this icon's
			// children.
			m_AddParts.Remove(strParts);
			if (cParts != null)
			{
				cParts.transform.parent = null;
				Destroy(cParts);
			}
		}
	}

	private bool ChkParts(string strParts)
	{
		GameObject cParts;
		return m_AddParts.TryGetValue(strParts, out cParts) && cParts != null;
	}

	//----------------------------------------------------------------
	//	アイコン
	//----------------------------------------------------------------
	public static int StatSetObjectIcon(GameObject cObject, MasterDataParamChara cCharaMaster, string strEmptySprite)
	{
		// With a null master this shows the given empty sprite and returns 0. Otherwise it passes
		// back the result of SetupCharaIcon unchanged. The Alpha variant below passes true as the
		// last argument and uses fixed sprite names.
		if (cCharaMaster == null)
		{
			UnityUtil.SetUIAtlasSprite(cObject, strEmptySprite);
			return 0;
		}
		return ResidentResourceUtil.SetupCharaIcon(ref cObject, cCharaMaster, false);
	}

	public static int StatSetObjectIconAlpha(GameObject cObject, MasterDataParamChara cCharaMaster, bool bQuestion = false)
	{
		if (bQuestion || cCharaMaster == null)
		{
			UnityUtil.SetUIAtlasSprite(cObject, bQuestion ? "chara_icon_question" : "chara_icon_empty");
			return 0;
		}
		return ResidentResourceUtil.SetupCharaIcon(ref cObject, cCharaMaster, true);
	}

	public void SetObjectIcon(MasterDataParamChara cCharaMaster)
	{
		StatSetObjectIcon(gameObject, cCharaMaster, m_CharaEmptySprite);
	}

	public void SetObjectIcon(uint unCharaID)
	{
		SetObjectIcon(MasterDataUtil.GetCharaParamFromID(unCharaID));
	}

	public void SetObjectIconAlpha(MasterDataParamChara cCharaMaster)
	{
		if (cCharaMaster == null)
		{
			UnityUtil.SetUIAtlasSprite(gameObject, m_CharaEmptySprite);
			return;
		}
		StatSetObjectIconAlpha(gameObject, cCharaMaster);
	}

	//	ボス非表示のクエスト
	public void SetObjectIconQuestion(bool bAlpha)
	{
		UnityUtil.SetUIAtlasSprite(gameObject, "chara_icon_question");
	}

	public void SetObjectIconAndLevel(uint unCharaID, uint unLevel, uint unPlus)
	{
		SetObjectIconAndLevel(MasterDataUtil.GetCharaParamFromID(unCharaID), unLevel, unPlus);
	}

	public void SetObjectIconAndLevel(MasterDataParamChara cCharaMaster, uint unLevel, uint unPlus)
	{
		// The icon is set first even for a null master, which shows the empty sprite. The labels
		// are then removed, because no level_max is available to compare against.
		SetObjectIcon(cCharaMaster);
		if (cCharaMaster == null)
		{
			DelObjectLevel();
			return;
		}
		SetObjectLevelAndPlus(unLevel, (uint)cCharaMaster.level_max, unPlus);
	}

	//----------------------------------------------------------------
	//	数値表示（レベル等＋プラス値：プラスがあれば一定間隔で交互に表示）
	//----------------------------------------------------------------
	private void SetObjectValueAndPlus(string strValue, uint unPlus)
	{
		// Level always exists after this call. Msg exists only when the plus is above 0, so with
		// no plus Level shows without alternating. Resetting the timer starts the new value on the
		// Level half of the cycle.
		AddPartsLabel("Level", strValue);
		if (unPlus > 0)
		{
			AddPartsLabel("Msg", string.Format(GameTextUtil.GetText("CHARA_DETAIL_FORMAT_PLUS"), unPlus));
		}
		else
		{
			DelParts("Msg");
		}
		SetDrawMessageTimingReset();
	}

	public void SetObjectLevelAndPlus(uint unLevel, uint unLevelMax, uint unPlus)
	{
		// A level at or above level_max shows the max word instead of the number: with level_max
		// 99, both 99 and 100 show it.
		SetObjectValueAndPlus((unLevel >= unLevelMax) ? GameTextUtil.GetText("UNIT_DETAIL_LV_MAX_WORD") : unLevel.ToString(), unPlus);
	}

	public void SetObjectRankAndPlus(uint unRank, uint unPlus)
	{
		SetObjectValueAndPlus(string.Format(GameTextUtil.GetText("FORMAT_USER_RANK"), unRank), unPlus);
	}

	public void SetObjectCostAndPlus(uint unCost, uint unPlus)	{ SetObjectValueAndPlus(unCost.ToString(), unPlus); }
	public void SetObjectAtkAndPlus(uint unAtk, uint unPlus)	{ SetObjectValueAndPlus(unAtk.ToString(), unPlus); }
	public void SetObjectHpAndPlus(uint unHp, uint unPlus)		{ SetObjectValueAndPlus(unHp.ToString(), unPlus); }

	public void DelObjectLevel()
	{
		DelParts("Level");
		DelParts("Msg");
	}

	//	一覧のアイコンの表示切り替えを揃える
	public void SetDrawMessageTimingReset()
	{
		m_DrawMessageTime = 0.0f;
		UpdateDrawMessage();
	}

	private void UpdateDrawMessage()
	{
		// With only Level present, it simply follows m_Visible. A Msg part with no Level, as
		// SetObjectID can create, is not switched here.
		if (!ChkParts("Level") || !ChkParts("Msg"))
		{
			if (ChkParts("Level")) UnityUtil.SetObjectEnabledOnce(m_AddParts["Level"], m_Visible);
			return;
		}
		bool bLevel = ((int)(m_DrawMessageTime / DRAW_MESSAGE_SPAN) % 2) == 0;
		UnityUtil.SetObjectEnabledOnce(m_AddParts["Level"], m_Visible && bLevel);
		UnityUtil.SetObjectEnabledOnce(m_AddParts["Msg"], m_Visible && !bLevel);
	}

	private void Update()
	{
		m_DrawMessageTime += Time.deltaTime;
		UpdateDrawMessage();
	}

	//----------------------------------------------------------------
	//	状態マーク
	//----------------------------------------------------------------
	public void SetObjectSelectArea()			{ AddParts("SelectArea"); }
	public void DelObjectSelectArea()			{ DelParts("SelectArea"); }
	public void SetObjectSelectAreaPurple()		{ AddParts("SelectArea_Purple"); }
	public void DelObjectSelectAreaPurple()		{ DelParts("SelectArea_Purple"); }
	public void SetObjectSelectNG()				{ AddParts("SelectNG"); }
	public void DelObjectSelectNG()				{ DelParts("SelectNG"); }
	public bool ChkObjectSelectNG()				{ return ChkParts("SelectNG"); }
	public void DelObjectSelected()				{ DelParts("Selected"); }
	public void SetObjectFilterNG()				{ AddParts("FilterNG"); }
	public void DelObjectFilterNG()				{ DelParts("FilterNG"); }
	public void SetObjectPartyAssign()			{ AddParts("Party"); }
	public void DelObjectPartyAssign()			{ DelParts("Party"); }
	public void SetObjectFavorite()				{ AddParts("Favorite"); }
	public void DelObjectFavorite()				{ DelParts("Favorite"); }
	public void SetObjectQuestion()				{ AddParts("Question"); }
	public void DelObjectQuestion()				{ DelParts("Question"); }
	public void SetObjectBlendBase()			{ AddParts("BlendBase"); }
	public void DelObjectBlendBase()			{ DelParts("BlendBase"); }
	public void SetObjectBlendParts()			{ AddParts("BlendParts"); }
	public void DelObjectBlendParts()			{ DelParts("BlendParts"); }
	public void SetObjectBlendLink()			{ AddParts("BlendLink"); }
	public void SetObjectQuestClear()			{ AddParts("QuestClear"); }
	public void DelObjectQuestClear()			{ DelParts("QuestClear"); }
	public void SetObjectQuestWanted()			{ AddParts("QuestWanted"); }
	public void DelObjectQuestWanted()			{ DelParts("QuestWanted"); }
	public void SetObjectHaveNot()				{ AddParts("HaveNot"); }
	public void DelObjectHaveNot()				{ DelParts("HaveNot"); }
	public void SetObjectSale(int nSaleNum)		{ AddPartsLabel("Sale", nSaleNum.ToString()); }
	public void SetObjectQuestID(string strID)	{ AddPartsLabel("QuestID", strID); }

	public void SetObjectID(uint unID)
	{
		// The ID uses the same Msg part as the plus text, so calling this replaces any plus text.
		// An ID of 0 removes Msg.
		if (unID == 0)
		{
			DelParts("Msg");
			return;
		}
		AddPartsLabel("Msg", unID.ToString());
	}

	public void SetObjectUserName(string strName, int nCutLength)
	{
		if (nCutLength > 0)
		{
			UnityUtil.SetUILabelValueCut(AddParts("UserName"), strName, nCutLength);
			return;
		}
		AddPartsLabel("UserName", strName);
	}

	//	リンク状態（リンクしていなければ消す）
	public void SetObjectLink(PacketStructUnit cUnit, PacketStructUnit cLinkUnit = null)
	{
		if (cUnit == null || cUnit.link_info == (uint)LINK_INFO.LINK_INFO_NONE)
		{
			DelObjectLink();
			return;
		}
		UnityUtil.SetUIAtlasSprite(AddParts("Link"), CharaLinkUtil.GetLinkIconSpriteName(cUnit));
	}

	public void DelObjectLink()
	{
		DelParts("Link");
	}

	//	助っ人：種類のマークと、フレンドポイントがもらえる時はポイント表示
	public void SetObjectFriendPt(FRIENDPOINT eType, bool bGetPoint, uint unEventFP)
	{
		// All three friend parts are removed first, so a type change leaves at most one mark, and
		// PT_FRIEND adds none. With bGetPoint set, the FriendPt label appears even when unEventFP
		// is 0, with empty text.
		DelParts("FriendHelper");
		DelParts("FriendPremium");
		DelParts("FriendPt");
		switch (eType)
		{
			case FRIENDPOINT.PT_SUPPORT:	AddParts("FriendHelper");	break;
			case FRIENDPOINT.PT_PREMIUM:	AddParts("FriendPremium");	break;
		}
		if (bGetPoint)
		{
			AddPartsLabel("FriendPt", (unEventFP > 0) ? unEventFP.ToString() : string.Empty);
		}
	}

	//	割り当てられた時の演出
	public void SetAssignEffect()
	{
		if (EffectManager.Instance == null || SceneObjReferMainMenu.Instance == null)
		{
			return;
		}
		Vector3 vPos = transform.position;
		EffectManager.Instance.CreateEffect2D(ref vPos, SceneObjReferMainMenu.Instance.m_EffectButtonActiveS, gameObject);
	}

	//----------------------------------------------------------------
	//	ドラッグパネル
	//----------------------------------------------------------------
	//	ドラッグでパネルをスクロールさせる
	public void SetDraggablePanel()
	{
		if (gameObject.GetComponent<UIDragPanelContents>() == null)
		{
			gameObject.AddComponent<UIDragPanelContents>();
		}
	}

	//	スクロールで表示範囲を出たら非表示にする
	public void SetupVisibleSwitch(GameObject cObject, GameObject cDraggablePanel)
	{
		m_VisibleObject = cObject;
		m_VisiblePanel = (cDraggablePanel != null) ? cDraggablePanel.GetComponent<UIPanel>() : null;
		m_bHasVisibleSwitch = (m_VisibleObject != null && m_VisiblePanel != null);
		if (m_bHasVisibleSwitch)
		{
			m_VisibleBaseY = m_VisiblePanel.clipRange.y + m_VisiblePanel.transform.localPosition.y;
		}
	}

	public void UpdateVisibleSwitch(float fPanelPosY)
	{
		// A clip height (clipRange.w) of 0 or less gives no range to test, so visibility is left
		// as it is.
		if (!m_bHasVisibleSwitch || m_VisibleObject == null || m_VisiblePanel == null || m_VisiblePanel.clipRange.w <= 0.0f)
		{
			return;
		}
		//	パネル内の位置
		float fY = 0.0f;
		// This sums the local y offsets from the object up to the panel, without applying the
		// scale or rotation of the parents in between.
		for (Transform t = m_VisibleObject.transform; t != null && t != m_VisiblePanel.transform; t = t.parent)
		{
			fY += t.localPosition.y;
		}
		float fSize = float.Parse(m_CharaIconType.ToString().Substring(5));
		// The icon stays visible while its distance from the clip center is at most half the clip
		// height plus the icon size. For example, a clip height of 400 with SIZE_080 gives a limit
		// of 280, so an icon 300 away is hidden.
		bool bVisible = Mathf.Abs(fY + fPanelPosY - m_VisibleBaseY) <= m_VisiblePanel.clipRange.w * 0.5f + fSize;
		if (bVisible == m_Visible)
		{
			return;
		}
		m_Visible = bVisible;
		for (int i = 0; i < m_VisibleObject.transform.childCount; i++)
		{
			UnityUtil.SetObjectEnabledOnce(m_VisibleObject.transform.GetChild(i).gameObject, bVisible);
		}
		UISprite cSprite = m_VisibleObject.GetComponent<UISprite>();
		if (cSprite != null)
		{
			cSprite.enabled = bVisible;
		}
		// If the Level and Msg parts are among the children enabled above, both are now on. This
		// call reapplies the alternation so that only one of them shows.
		UpdateDrawMessage();
	}
}
