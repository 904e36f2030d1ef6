/*
 * Drives the shared product list of the stone shop screen, with six slots indexed by the LINKER_*
 * constants. Init must run first: it binds each slot to a BuyItemButton00N child and looks up the
 * drag panel. ProductsSetting then reads the base and changed products from StoreParam and fills
 * m_ShopItems. It draws each slot with ProductSetup, hides the hit effects, and overlays active
 * changed products with ProductSetupReplace. The remaining-time helpers format a TimeSpan for the
 * limited-offer text.
 */
using UnityEngine;

/// <summary>
///  石ショップ画面共通UI処理まとめクラス
/// </summary>
public class StoreCommonUI
{
    /// <summary>
    /// Slot indices 0 to 5 index m_LinkerObject, m_ShopItems and the StoreParam product lists, and
    /// BuyItemButton001 through 006 map to them in order.
    /// </summary>
    public const int LINKER_BUY_STONE_1  = 0;                               // リンカーオブジェクト石1  
    public const int LINKER_BUY_STONE_6  = 1;                               // リンカーオブジェクト石6
    public const int LINKER_BUY_STONE_12 = 2;                               // リンカーオブジェクト石12
    public const int LINKER_BUY_STONE_30 = 3;                               // リンカーオブジェクト石30
    public const int LINKER_BUY_STONE_60 = 4;                               // リンカーオブジェクト石60
    public const int LINKER_BUY_STONE_85 = 5;                               // リンカーオブジェクト石85

    /// <summary>
    /// Slot count: it sizes both arrays and bounds both the replacement loop and
    /// SetHitObjectEnable.
    /// </summary>
    public const int LINKER_MAX = 6;
    
    public UIDraggablePanel m_DragPanel;                                        // DragPanel

    public GameObject[] m_LinkerObject = new GameObject[LINKER_MAX];       // リンカーオブジェクト
    
    public StoreProduct[] m_ShopItems = new StoreProduct[LINKER_MAX];       // ショップ商品情報

	public void Init(GameObject gameObject)
	{
		m_LinkerObject[LINKER_BUY_STONE_1 ] = UnityUtil.GetChildNode(gameObject,"BuyItemButton001");
		m_LinkerObject[LINKER_BUY_STONE_6 ] = UnityUtil.GetChildNode(gameObject,"BuyItemButton002");
		m_LinkerObject[LINKER_BUY_STONE_12] = UnityUtil.GetChildNode(gameObject,"BuyItemButton003");
		m_LinkerObject[LINKER_BUY_STONE_30] = UnityUtil.GetChildNode(gameObject,"BuyItemButton004");
		m_LinkerObject[LINKER_BUY_STONE_60] = UnityUtil.GetChildNode(gameObject,"BuyItemButton005");
		m_LinkerObject[LINKER_BUY_STONE_85] = UnityUtil.GetChildNode(gameObject,"BuyItemButton006");

		// m_DragPanel is assigned only when a ProductButtons child exists; otherwise it keeps its
		// previous value, and InitDragPanel skips a null panel.
		GameObject objDargPanel = UnityUtil.GetChildNode(gameObject,"ProductButtons");
		if (objDargPanel != null)
		{
			m_DragPanel = objDargPanel.GetComponent<UIDraggablePanel>();
		}
	}

	/// <summary>
	///  ドラッグパネル初期化
	/// </summary>
	public void InitDragPanel()
	{
		// ドラッグパネルを操作不能にする
		if( m_DragPanel != null )
		{
			m_DragPanel.enabled = false;
		}
	}

	/// <summary>
	///  商品初期化
	/// </summary>
	public void ProductsSetting()
	{
		// Both StoreParam lists must hold at least LINKER_MAX entries; otherwise an error is
		// logged and nothing is drawn, and m_ShopItems is left as it was.
		if(StoreParam.m_StoreProductBase == null ||
			StoreParam.m_StoreProductBase.Length < LINKER_MAX ||
			StoreParam.m_StoreProductChanged == null ||
			StoreParam.m_StoreProductChanged.Length < LINKER_MAX)
		{
			Debug.LogError("StoreProductList Instance Error!!");
			return;
		}

		// ショップ商品情報
		m_ShopItems[ LINKER_BUY_STONE_1 ] = StoreParam.GetStoreProductBase(  LINKER_BUY_STONE_1 );
		// Every slot first gets its base product, so the display starts from the base state before
		// any replacement is applied.
		m_ShopItems[ LINKER_BUY_STONE_6 ] = StoreParam.GetStoreProductBase(  LINKER_BUY_STONE_6 );
		m_ShopItems[ LINKER_BUY_STONE_12] = StoreParam.GetStoreProductBase(  LINKER_BUY_STONE_12);
		m_ShopItems[ LINKER_BUY_STONE_30] = StoreParam.GetStoreProductBase(  LINKER_BUY_STONE_30);
		m_ShopItems[ LINKER_BUY_STONE_60] = StoreParam.GetStoreProductBase(  LINKER_BUY_STONE_60);
		m_ShopItems[ LINKER_BUY_STONE_85] = StoreParam.GetStoreProductBase(  LINKER_BUY_STONE_85);

		ProductSetup(m_LinkerObject[LINKER_BUY_STONE_1 ], m_ShopItems[LINKER_BUY_STONE_1 ] );
		ProductSetup(m_LinkerObject[LINKER_BUY_STONE_6 ], m_ShopItems[LINKER_BUY_STONE_6 ] );
		ProductSetup(m_LinkerObject[LINKER_BUY_STONE_12], m_ShopItems[LINKER_BUY_STONE_12] );
		ProductSetup(m_LinkerObject[LINKER_BUY_STONE_30], m_ShopItems[LINKER_BUY_STONE_30] );
		ProductSetup(m_LinkerObject[LINKER_BUY_STONE_60], m_ShopItems[LINKER_BUY_STONE_60] );
		ProductSetup(m_LinkerObject[LINKER_BUY_STONE_85], m_ShopItems[LINKER_BUY_STONE_85] );

		// Hit effects start hidden on all six slots.
		SetHitObjectEnable(LINKER_BUY_STONE_1 , false);
		SetHitObjectEnable(LINKER_BUY_STONE_6 , false);
		SetHitObjectEnable(LINKER_BUY_STONE_12, false);
		SetHitObjectEnable(LINKER_BUY_STONE_30, false);
		SetHitObjectEnable(LINKER_BUY_STONE_60, false);
		SetHitObjectEnable(LINKER_BUY_STONE_85, false);

		// リプレイスにより商品情報を変更
		
		StoreProduct base_p= null;
		StoreProduct chang_p = null;
		// The override must run after ProductSetup, because ProductSetupReplace changes labels
		// only when the changed product differs from the base. m_ShopItems takes the changed
		// product even when the slot has no linker object; that case only skips the redraw.
		for( int i = LINKER_BUY_STONE_1 ; i < LINKER_MAX ; ++i )
		{
			base_p = StoreParam.GetStoreProductBase(i);
			chang_p = StoreParam.GetStoreProductChanged(i);
			if(chang_p != null && chang_p.product_active == true )
			{
				m_ShopItems[i] = chang_p;
				if ( m_LinkerObject[i] != null )
				{
					ProductSetupReplace( m_LinkerObject[i], chang_p, base_p , string.Empty );
				}
			}
		}
	}

    /// <summary>
    /// 店アイテムの表示設定
    /// </summary>
	public void ProductSetup(GameObject cProductIconRoot, StoreProduct cShopProduct)
	{
        // 販売個数と価格の表示
		GameObject stone_info = UnityUtil.GetChildNode(cProductIconRoot, "StoneInfo");
		// An absent or inactive product shows the INFO_EMPTY text for both count and price. The
		// event message is hidden in either case and both labels are reset to white. The discount
		// message is shown and the caption hidden, which undoes any earlier replacement display.
		GameObject stone_eventmssage = UnityUtil.GetChildNode(cProductIconRoot, "StoneEventMsg");
        if( cShopProduct == null  || cShopProduct.product_active == false  )
        {
			UnityUtil.SetUILabelValue(stone_info,
					string.Format(GameTextUtil.GetText("SHOP_ITEM_FORMAT"), GameTextUtil.GetText("INFO_EMPTY"), 
								GameTextUtil.GetText("INFO_EMPTY")));
			UnityUtil.SetObjectEnabledOnce(stone_eventmssage,false);

        }
        else
        {
			UnityUtil.SetUILabelValue(stone_info, 
					string.Format(GameTextUtil.GetText("SHOP_ITEM_FORMAT"), cShopProduct.product_num.ToString(), 
								cShopProduct.product_price_format));
			UnityUtil.SetObjectEnabledOnce(stone_eventmssage,false);
        }
		UnityUtil.SetUILabelColor(stone_info, ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));
		UnityUtil.SetUILabelColor(stone_eventmssage, ColorUtil.GetColor(APP_COLOR.LABEL_WHITE));

		// 割引きメッセージの表示
		GameObject discount_msg = UnityUtil.GetChildNode(cProductIconRoot, "StoneDiscountMsg");
		GameObject caption_msg = UnityUtil.GetChildNode(cProductIconRoot, "StoneCaptionMsg");
		UnityUtil.SetObjectEnabledOnce(discount_msg, true);
		UnityUtil.SetObjectEnabledOnce(caption_msg, false);
	}
    /// <summary>
    /// 店アイテムの表示設定リプレイス
    /// </summary>
	public void ProductSetupReplace(GameObject cProductIconRoot, StoreProduct cShopProduct, StoreProduct cShopPreProduct, string strDiscountMsg)
	{
		// リプレイスなしチェック
		uint nProductNum = cShopProduct.product_num + (uint)cShopProduct.add_chip;
		uint nPreProductNum = cShopPreProduct.product_num + (uint)cShopPreProduct.add_chip;
		// The base display is left untouched when the changed product is not kind 2 and matches
		// the base price and total count. For example, base 5 plus 1 chip against changed 6 plus 0
		// at the same price gives 6 == 6 and returns, while kind 2 always redraws.
		if( cShopProduct.kind != 2 && 
			cShopProduct.product_price == cShopPreProduct.product_price &&
			nProductNum == nPreProductNum )
		{
			return;
		}

		// 詳細テキスト
		GameObject stone_info = UnityUtil.GetChildNode(cProductIconRoot, "StoneInfo");
		// お知らせメッセージ
		GameObject stone_eventmssage = UnityUtil.GetChildNode(cProductIconRoot, "StoneEventMsg");
		// 割引きメッセージの表示
		GameObject discount_msg = UnityUtil.GetChildNode(cProductIconRoot, "StoneDiscountMsg");
		GameObject caption_msg = UnityUtil.GetChildNode(cProductIconRoot, "StoneCaptionMsg");
		// 販売個数と価格の表示
        if( cShopProduct == null )
        {
			UnityUtil.SetUILabelValue(stone_info, 
					string.Format(GameTextUtil.GetText("SHOP_ITEM_FORMAT"), GameTextUtil.GetText("INFO_EMPTY"), 
								GameTextUtil.GetText("INFO_EMPTY")));
			UnityUtil.SetObjectEnabledOnce(stone_eventmssage,false);
			UnityUtil.SetObjectEnabledOnce(discount_msg,false);
			UnityUtil.SetObjectEnabledOnce(caption_msg,false);
        }
        else
        {
			// The displayed count includes add_chip, unlike ProductSetup, which shows product_num
			// alone.
			nProductNum = cShopProduct.product_num + (uint)cShopProduct.add_chip;
			UnityUtil.SetUILabelValue(stone_info, 
					string.Format(GameTextUtil.GetText("SHOP_ITEM_FORMAT"), nProductNum.ToString(), 
								cShopProduct.product_price_format));
			// event_text replaces the default event text only when it is non-empty. When
			// count_draw is 2, the remaining-time phrase from getRemainStr2 is appended after it.
			string text1 = GameTextUtil.GetText("SHOP_EVENT_DEFAULT");
			string text2 = string.Empty;
			if( cShopProduct.event_text != null && cShopProduct.event_text.Length > 0 )
			{
				text1 = cShopProduct.event_text;
			}

            // X日までと限定ですを表示する限定商品は常設商品と差が分かりにくいので常に表示する
			if( cShopProduct.count_draw == 2 )
			{
				text2 = string.Format(GameTextUtil.GetText("SHOP_EVENT_LIMIT_FORMAT"), getRemainStr2(cShopProduct.remaining_time));
			}
            	
			string text = text1 + text2;
            
			UnityUtil.SetObjectEnabledOnce(stone_eventmssage,true);
			UnityUtil.SetUILabelValue(stone_eventmssage , text );
			UnityUtil.SetUILabelColor(stone_eventmssage, ColorUtil.GetColor(APP_COLOR.LABEL_ORANGE));
			// A non-empty event_caption takes the place of the discount message; otherwise the
			// discount message is shown and the caption hidden.
			if( cShopProduct.event_caption != null && cShopProduct.event_caption.Length > 0 )
			{
				UnityUtil.SetObjectEnabledOnce(discount_msg, false);
				UnityUtil.SetObjectEnabledOnce(caption_msg, true);
				UnityUtil.SetUILabelValue(caption_msg, cShopProduct.event_caption );
			}
			else
			{
				UnityUtil.SetObjectEnabledOnce(discount_msg, true);
				UnityUtil.SetObjectEnabledOnce(caption_msg, false);
			}
		}
    }


    /// <summary>
    /// Formats the hours as a decimal truncated, not rounded, to two places. For example, 2 h 20
    /// min is 2.3333 h, which gives 2 + 0.33 = 2.33 passed to fmt, and 3 h 45 min gives 3.75.
    /// </summary>
    public string getRemainStr(System.TimeSpan ts , string fmt)
    {
        string str = null;

		float hours = (float)ts.TotalHours;
		float sec = Mathf.Floor(hours);
		float sec2 = Mathf.Floor((hours-Mathf.Floor(hours))*100.0f)/100.0f;;

		str = string.Format(fmt, sec+sec2);
     
		return str;
    }

    /// <summary>
    /// 残り日数か残り時間をリターンで取得
    /// </summary>
	public string getRemainStr2(System.TimeSpan ts){
		string str = null;
			
		// Picks the largest unit whose total is greater than one and truncates it. Exactly one day
		// (TotalDays 1.0) falls through to 24 hours, and 90 seconds gives 1 minute. Under one
		// second no branch matches, so null is returned.
		if( ts.TotalDays > 1.0 ) {
			str = string.Format(GameTextUtil.GetText("MM_TIMELIMIT_DAYS"), (int)ts.TotalDays);
			return str;
		}
		if( ts.TotalHours > 1.0 ) {
			str = string.Format(GameTextUtil.GetText("MM_TIMELIMIT_HOUR"), (int)ts.TotalHours);
			return str;
		}
		if( ts.TotalMinutes > 1.0 ) {
			str = string.Format(GameTextUtil.GetText("MM_TIMELIMIT_MINUTES"), (int)ts.TotalMinutes);
			return str;
		}
		if( ts.TotalSeconds >= 1.0 ) {
			str = string.Format(GameTextUtil.GetText("MM_TIMELIMIT_SECOND"), (int)ts.TotalSeconds);
			return str;
		}
		return str;
	}
    ////////////////////////////////////////////////////////////////////////////

	/// <summary>
	///  ヒットエフェクト表示可否設定
	/// </summary>
	public void SetHitObjectEnable(int nLinkerID , bool bEnable )
	{
		// Indices outside 0 to LINKER_MAX-1 return early instead of indexing the array.
		if( nLinkerID < 0 )
		{
			return;
		}
		if( nLinkerID >= LINKER_MAX )
		{
			return;
		}

		// Toggles the HitEffect child under the slot's linker object.
		GameObject objSTONxx = UnityUtil.GetChildNode(m_LinkerObject[ nLinkerID ] , "HitEffect" );
		UnityUtil.SetObjectEnabledOnce(objSTONxx , bEnable);
	}



}
