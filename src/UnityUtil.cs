/*
 * Gathers small Unity and NGUI helpers so callers can pass objects that may be null. They cover
 * finding nodes by name, reparenting, layers and active state, label text and numbers, sprite and
 * atlas assignment, gauges, and locking draggable panels from the positions of a grid's children.
 * They also format and parse user IDs and unload resources. Every method is static, and no state
 * is kept apart from the reference size used by CalcResizeAddHeight.
 */
using UnityEngine;

/// <summary>
/// Unity / NGUI 操作の共通処理
/// Every setter does nothing when the object or the component it needs is missing.
/// </summary>
public static class UnityUtil
{
	/// <summary>
	/// Reference portrait resolution; CalcResizeAddHeight is its only user.
	/// </summary>
	private const float RESIZE_BASE_WIDTH	= 640.0f;		// 基準解像度（横）
	private const float RESIZE_BASE_HEIGHT	= 960.0f;		// 基準解像度（縦）

	//----------------------------------------------------------------
	// ノード
	//----------------------------------------------------------------

	/// <summary>子孫から名前で探す。見つからなければ直下の Find に任せる</summary>
	public static GameObject GetChildNode(GameObject cObject, string strName)
	{
		// Null in, null out.
		if (cObject == null)
		{
			return null;
		}
		// The depth-first search runs first. Transform.Find is tried only when no descendant has
		// exactly this name, which lets a slash path such as "a/b" still resolve.
		Transform cFind = FindChildNode(cObject.transform, strName);
		if (cFind == null)
		{
			cFind = cObject.transform.Find(strName);
		}
		return (cFind != null) ? cFind.gameObject : null;
	}

	/// <summary>名前を順にたどって探す（例：親名, 子名）</summary>
	public static GameObject GetChildNode(GameObject cObject, params string[] astrName)
	{
		// Each name is searched below the previous match, and the walk stops early at a miss. An
		// empty array returns cObject itself.
		for (int i = 0; i < astrName.Length && cObject != null; i++)
		{
			cObject = GetChildNode(cObject, astrName[i]);
		}
		return cObject;
	}

	private static Transform FindChildNode(Transform cParent, string strName)
	{
		// Pre-order search: a match found deep under child 0 wins over a same-named child 1.
		for (int i = 0; i < cParent.childCount; i++)
		{
			Transform cChild = cParent.GetChild(i);
			if (cChild.name == strName)
			{
				return cChild;
			}
			Transform cFind = FindChildNode(cChild, strName);
			if (cFind != null)
			{
				return cFind;
			}
		}
		return null;
	}

	/// <summary>親子付け（ローカルの位置・回転・拡大は保つ）</summary>
	public static void SetParentNode(GameObject cObject, GameObject cParent)
	{
		if (cObject == null || cParent == null)
		{
			return;
		}
		// Setting transform.parent keeps the world pose by default. Restoring the local values
		// afterwards keeps the same local offset under the new parent.
		Vector3 vPos = cObject.transform.localPosition;
		Quaternion qRot = cObject.transform.localRotation;
		Vector3 vScale = cObject.transform.localScale;
		cObject.transform.parent = cParent.transform;
		cObject.transform.localPosition = vPos;
		cObject.transform.localRotation = qRot;
		cObject.transform.localScale = vScale;
	}

	/// <summary>自身と子孫のレイヤーを設定</summary>
	public static void SetObjectLayer(GameObject cObject, int nLayer)
	{
		if (cObject == null)
		{
			return;
		}
		// Sets the layer on this object, then recurses into every child, inactive ones included.
		cObject.layer = nLayer;
		for (int i = 0; i < cObject.transform.childCount; i++)
		{
			SetObjectLayer(cObject.transform.GetChild(i).gameObject, nLayer);
		}
	}

	public static void SetLocalPositionX(GameObject cObject, float fX)
	{
		if (cObject == null)
		{
			return;
		}
		Vector3 vPos = cObject.transform.localPosition;
		vPos.x = fX;
		cObject.transform.localPosition = vPos;
	}

	public static void SetLocalPositionY(GameObject cObject, float fY)
	{
		if (cObject == null)
		{
			return;
		}
		Vector3 vPos = cObject.transform.localPosition;
		vPos.y = fY;
		cObject.transform.localPosition = vPos;
	}

	/// <summary>クラス名でコンポーネントを追加</summary>
	public static Component AddComponent(GameObject cObject, string strClassName)
	{
		if (cObject == null)
		{
			return null;
		}
		return cObject.AddComponent(strClassName);
	}

	//----------------------------------------------------------------
	// 表示切り替え
	//----------------------------------------------------------------

	public static void SetObjectEnabled(GameObject cObject, bool bEnable)
	{
		if (cObject == null)
		{
			return;
		}
		cObject.SetActive(bEnable);
	}

	/// <summary>状態が変わる時だけ切り替える</summary>
	public static void SetObjectEnabledOnce(GameObject cObject, bool bEnable)
	{
		// Compares with activeSelf, not activeInHierarchy, so an object under an inactive parent
		// can still be switched.
		if (cObject == null || cObject.activeSelf == bEnable)
		{
			return;
		}
		cObject.SetActive(bEnable);
	}

	/// <summary>自身と子孫すべてを同じ状態にそろえる</summary>
	public static void SetObjectEnabledFix(GameObject cObject, bool bEnable)
	{
		if (cObject == null)
		{
			return;
		}
		// Children are set before the object itself, and every level of the hierarchy gets the
		// same state.
		for (int i = 0; i < cObject.transform.childCount; i++)
		{
			SetObjectEnabledFix(cObject.transform.GetChild(i).gameObject, bEnable);
		}
		cObject.SetActive(bEnable);
	}

	public static bool ChkObjectEnabled(GameObject cObject)
	{
		return cObject != null && cObject.activeSelf;
	}

	//----------------------------------------------------------------
	// ラベル
	//----------------------------------------------------------------

	public static UILabel GetUILabel(GameObject cObject)
	{
		return (cObject != null) ? cObject.GetComponent<UILabel>() : null;
	}

	public static void SetUILabelValue(GameObject cObject, string strValue)
	{
		UILabel cLabel = GetUILabel(cObject);
		if (cLabel != null)
		{
			cLabel.text = strValue;
		}
	}

	public static void SetUILabelValue(GameObject cObject, int nValue)
	{
		SetUILabelValue(cObject, nValue.ToString());
	}

	public static void SetUILabelValue(GameObject cObject, uint unValue)
	{
		SetUILabelValue(cObject, unValue.ToString());
	}

	/// <summary>先頭から nCutLength 文字までにして設定</summary>
	public static void SetUILabelValueCut(GameObject cObject, string strValue, int nCutLength)
	{
		// Strings at or below the cut length pass unchanged; null is passed to the label as is.
		if (strValue != null && strValue.Length > nCutLength)
		{
			strValue = strValue.Substring(0, nCutLength);
		}
		SetUILabelValue(cObject, strValue);
	}

	public static string GetUILabelValue(GameObject cObject)
	{
		UILabel cLabel = GetUILabel(cObject);
		// A missing label or null text reads as an empty string, so callers can call Trim without
		// a check.
		return (cLabel != null && cLabel.text != null) ? cLabel.text : string.Empty;
	}

	/// <summary>ラベルの数値：数値にならなければ nDefault</summary>
	public static int GetUILabelValueInt(GameObject cObject, int nDefault)
	{
		int nValue;
		// Default integer parsing accepts a sign and surrounding spaces but not group separators,
		// so "12,345" gives nDefault.
		return int.TryParse(GetUILabelValue(cObject).Trim(), out nValue) ? nValue : nDefault;
	}

	public static void SetUILabelColor(GameObject cObject, Color cColor)
	{
		UILabel cLabel = GetUILabel(cObject);
		if (cLabel != null)
		{
			cLabel.color = cColor;
		}
	}

	//----------------------------------------------------------------
	// スプライト・アトラス
	//----------------------------------------------------------------

	public static bool SetUIAtlasSprite(GameObject cObject, string strSpriteName)
	{
		UISprite cSprite = (cObject != null) ? cObject.GetComponent<UISprite>() : null;
		if (cSprite != null)
		{
			cSprite.spriteName = strSpriteName;
		}
		// True when the object has a UISprite, whether or not the name exists in its atlas.
		return cSprite != null;
	}

	/// <summary>true when the atlas holds the sprite</summary>
	public static bool SetUIAtlasSprite(GameObject cObject, UIAtlas cAtlas, string strSpriteName)
	{
		UISprite cSprite = (cObject != null) ? cObject.GetComponent<UISprite>() : null;
		if (cSprite == null)
		{
			return false;
		}
		// A null atlas keeps the sprite's current atlas. In that case the result is true because
		// there is nothing to check against.
		if (cAtlas != null)
		{
			cSprite.atlas = cAtlas;
		}
		cSprite.spriteName = strSpriteName;
		return cAtlas == null || FindSpriteInAtlas(cAtlas, strSpriteName);
	}

	/// <summary>スプライトを持つアトラスを選んで設定</summary>
	public static void SetUIAtlasSprite(GameObject cObject, UIAtlas[] acAtlas, string strSpriteName)
	{
		UIAtlas cAtlas = null;
		if (acAtlas != null)
		{
			// The first atlas holding the name wins. If none holds it, a null atlas is passed on,
			// so only the name changes.
			for (int i = 0; i < acAtlas.Length; i++)
			{
				if (FindSpriteInAtlas(acAtlas[i], strSpriteName))
				{
					cAtlas = acAtlas[i];
					break;
				}
			}
		}
		SetUIAtlasSprite(cObject, cAtlas, strSpriteName);
	}

	public static bool FindSpriteInAtlas(UIAtlas cAtlas, string strSpriteName)
	{
		return cAtlas != null && cAtlas.GetSprite(strSpriteName) != null;
	}

	public static void SetUISpriteColor(GameObject cObject, Color cColor)
	{
		UISprite cSprite = (cObject != null) ? cObject.GetComponent<UISprite>() : null;
		if (cSprite != null)
		{
			cSprite.color = cColor;
		}
	}

	public static UIAtlas GetComponentUIAtlas(ref Object cObject)
	{
		// Any loaded object that is not a GameObject yields null.
		GameObject cGameObject = cObject as GameObject;
		return (cGameObject != null) ? cGameObject.GetComponent<UIAtlas>() : null;
	}

	/// <summary>読み込んだ AssetBundle リソースからアトラスを取り出す</summary>
	public static void ExtractUIAtlas(ref AssetBundleResource cResource, ref UIAtlas cAtlas)
	{
		cAtlas = (cResource != null) ? GetComponentUIAtlas(ref cResource.m_ResultObject) : null;
	}

	//----------------------------------------------------------------
	// ゲージ
	//----------------------------------------------------------------

	public static void SetUIGaugeValue(GameObject cObject, float fRate)
	{
		UISlider cSlider = (cObject != null) ? cObject.GetComponent<UISlider>() : null;
		if (cSlider != null)
		{
			// The rate is clamped: 1.3 becomes 1 and -0.2 becomes 0.
			cSlider.sliderValue = Mathf.Clamp01(fRate);
		}
	}

	public static void SetUIFilledGauge(GameObject cObject, float fRate)
	{
		UIFilledSprite cSprite = (cObject != null) ? cObject.GetComponent<UIFilledSprite>() : null;
		if (cSprite != null)
		{
			cSprite.fillAmount = Mathf.Clamp01(fRate);
		}
	}

	//----------------------------------------------------------------
	// ドラッグパネル
	//----------------------------------------------------------------

	public static void SetDraggablePanelReset(GameObject cPanelObject)
	{
		UIDraggablePanel cPanel = (cPanelObject != null) ? cPanelObject.GetComponent<UIDraggablePanel>() : null;
		if (cPanel != null)
		{
			cPanel.ResetPosition();
		}
	}

	/// <summary>グリッドの中身が表示の高さに収まる時はドラッグできなくする（高さはパネルの表示範囲）</summary>
	public static void SetDraggablePanelAutoLockHeight(GameObject cPanelObject, GameObject cGridObject)
	{
		UIDraggablePanel cPanel = (cPanelObject != null) ? cPanelObject.GetComponent<UIDraggablePanel>() : null;
		if (cPanel == null || cPanel.panel == null)
		{
			return;
		}
		// In NGUI, clipRange.w is the clip area's height, so the panel locks when the grid fits
		// inside its visible area.
		SetDraggablePanelAutoLockHeight(cPanelObject, cGridObject, cPanel.panel.clipRange.w);
	}

	/// <summary>グリッドの中身が fHeight に収まる時はドラッグできなくする</summary>
	public static void SetDraggablePanelAutoLockHeight(GameObject cPanelObject, GameObject cGridObject, float fHeight)
	{
		UIDraggablePanel cPanel = (cPanelObject != null) ? cPanelObject.GetComponent<UIDraggablePanel>() : null;
		if (cPanel == null || cGridObject == null)
		{
			return;
		}
		// Dragging stays on only when the content is strictly taller than fHeight. A grid with a
		// single active child measures 0, so it locks.
		cPanel.enabled = CalcGridHeight(cGridObject) > fHeight;
	}

	public static void SetDraggablePanelAutoLock(GameObject cPanelObject, GameObject cGridObject, float fHeight)
	{
		SetDraggablePanelAutoLockHeight(cPanelObject, cGridObject, fHeight);
	}

	public static void SetDraggablePanelAutoLockActive(GameObject cPanelObject, GameObject cGridObject, float fHeight)
	{
		SetDraggablePanelAutoLockHeight(cPanelObject, cGridObject, fHeight);
	}

	/// <summary>
	/// グリッドの中身の高さ：並んだ有効な子の最上段から最下段まで＋1段分（段の高さは最小の段差）
	/// </summary>
	private static float CalcGridHeight(GameObject cGridObject)
	{
		float fTop = 0.0f;
		float fBottom = 0.0f;
		float fStep = 0.0f;
		bool bFirst = true;
		Transform cGrid = cGridObject.transform;
		// Children that are not activeSelf are skipped, both here and in the gap search.
		for (int i = 0; i < cGrid.childCount; i++)
		{
			Transform cChild = cGrid.GetChild(i);
			if (!cChild.gameObject.activeSelf)
			{
				continue;
			}
			float fY = cChild.localPosition.y;
			if (bFirst)
			{
				fTop = fBottom = fY;
				bFirst = false;
				continue;
			}
			// The row height is the smallest vertical gap to any earlier active child. Gaps of 0.5
			// or less count as the same row.
			for (int j = 0; j < i; j++)
			{
				Transform cOther = cGrid.GetChild(j);
				float fGap = Mathf.Abs(cOther.localPosition.y - fY);
				if (cOther.gameObject.activeSelf && fGap > 0.5f && (fStep <= 0.0f || fGap < fStep))
				{
					fStep = fGap;
				}
			}
			fTop = Mathf.Max(fTop, fY);
			fBottom = Mathf.Min(fBottom, fY);
		}
		// For rows at y = 0, -100 and -200, the step is 100, so the height is 0 - (-200) + 100 =
		// 300. No distinct rows gives 0.
		return (fStep > 0.0f) ? (fTop - fBottom + fStep) : 0.0f;
	}

	/// <summary>基準(640x960)より縦長な画面で増えるUIの高さ</summary>
	public static float CalcResizeAddHeight()
	{
		// A zero width would make the division below undefined, so no height is added.
		if (Screen.width <= 0)
		{
			return 0.0f;
		}
		// Screen height scaled to a 640 width. A 1080x2160 screen gives 1280, so 320 is added.
		// Screens wider than 2:3 give 0.
		float fHeight = RESIZE_BASE_WIDTH * Screen.height / Screen.width;
		return Mathf.Max(0.0f, fHeight - RESIZE_BASE_HEIGHT);
	}

	//----------------------------------------------------------------
	// ユーザーID
	//----------------------------------------------------------------

	/// <summary>表示用ユーザーID：9桁を3桁ずつ区切る（例 012,345,678）</summary>
	public static string CreateDrawUserID(uint unUserID)
	{
		// The custom format pads to nine digits and groups by threes with invariant commas:
		// 12345678 gives "012,345,678".
		return unUserID.ToString("000,000,000", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>入力されたユーザーID：区切りを除いて数値化、できなければ 0</summary>
	public static uint CreateFriendUserID(string strUserID)
	{
		if (strUserID == null)
		{
			return 0;
		}
		// Commas and spaces are removed first, so "012,345,678" becomes "012345678" and parses as
		// 12345678.
		string strNum = strUserID.Replace(",", string.Empty).Replace(" ", string.Empty).Trim();
		uint unUserID;
		// NumberStyles.None accepts digits only. A sign, letters, an empty string or a value over
		// uint.MaxValue all give 0.
		if (!uint.TryParse(strNum, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out unUserID))
		{
			return 0;
		}
		return unUserID;
	}

	//----------------------------------------------------------------
	// リソース
	//----------------------------------------------------------------

	public static void ResourceRefresh()
	{
		Resources.UnloadUnusedAssets();
	}

	public static void ResourceRefreshAndGC()
	{
		// Unused assets are unloaded before the managed heap is collected.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	//----------------------------------------------------------------
	// マスター
	//----------------------------------------------------------------

	/// <summary>開催中ガチャ：タブ毎の最優先</summary>
	public static MasterDataGacha[] GetActiveGachaMaster()
	{
		// Passes straight through to MasterDataUtil.
		return MasterDataUtil.GetTopPriorityActiveGachaMasterList();
	}
}
