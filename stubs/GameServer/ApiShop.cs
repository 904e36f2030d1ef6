// Part of the game-server stand-in: the shop's APIs (stones for unit box / friends / stamina, store purchases with receipt check, event products).
namespace GameServer
{
	using System;
	using System.Collections.Generic;
	using LitJson;
	using ServerDataDefine;

	public partial class GameServerApi
	{
		//----------------------------------------------------------------
		// 魔法石の使用
		//----------------------------------------------------------------
		PacketStructPlayer StoneUseUnit()
		{
			StandInUser cUser = Need();
			PacketStructPlayer cPlayer = cUser.Player;
			Check(cPlayer.extend_unit < M.ServerInt("extend_unit_max") && cPlayer.total_unit < M.ServerInt("unit_box_max"), API_CODE.API_CODE_STORE_MAX_UNIT);
			UseStone(cPlayer, (uint)M.ServerInt("extend_stone"));
			cPlayer.extend_unit++;
			m_State.ApplyRank(cUser, false);
			return cPlayer;
		}

		PacketStructPlayer StoneUseFriend()
		{
			StandInUser cUser = Need();
			PacketStructPlayer cPlayer = cUser.Player;
			Check(cPlayer.extend_friend < M.ServerInt("extend_friend_max"), API_CODE.API_CODE_STORE_MAX_FRIEND);
			UseStone(cPlayer, (uint)M.ServerInt("extend_stone"));
			cPlayer.extend_friend++;
			m_State.ApplyRank(cUser, false);
			return cPlayer;
		}

		PacketStructPlayer StoneUseStamina()
		{
			StandInUser cUser = Need();
			PacketStructPlayer cPlayer = cUser.Player;
			Check(cPlayer.stamina_now < cPlayer.stamina_max, API_CODE.API_CODE_STORE_MAX_STAMINA);
			UseStone(cPlayer, (uint)M.ServerInt("stamina_stone"));
			cPlayer.stamina_now += cPlayer.stamina_max;			// as the shop page shows it: now + max
			cPlayer.stamina_recover = Now;
			return cPlayer;
		}

		//----------------------------------------------------------------
		// ストア
		//----------------------------------------------------------------
		/// <summary>A product of this store (Android, or both stores) by its id, or null.</summary>
		MasterDataStoreProduct Product(string strID)
		{
			return Array.Find(M.StoreProduct, p => p.id == strID && (p.platform == StoreProductDefineLabel.STORE_ANDROID || p.platform == StoreProductDefineLabel.STORE_ALL));
		}

		/// <summary>The event that sells this product now (item_after is the event's product), or null.</summary>
		MasterDataStoreProductEvent ProductEvent(string strID, uint unEventID)
		{
			return Array.Find(M.StoreProductEvent, e => e.event_id == unEventID && e.item_after == strID && e.active == 2 && InTiming(e.timing_start, e.timing_end));
		}

		/// <summary>Before the store opens: the product must exist, an event product must be on sale and not bought yet, and a minor's monthly budget must hold it.</summary>
		void StorePayPrev(string strProductID, uint unEventID, int nAgeType)
		{
			StandInUser cUser = Need();
			MasterDataStoreProduct cProduct = Product(strProductID);
			Check(cProduct != null, API_CODE.API_CODE_PAY_WIDE_PRODUCT_ERR);
			if (unEventID != 0)
			{
				Check(ProductEvent(strProductID, unEventID) != null, API_CODE.API_CODE_PAY_WIDE_PRODUCT_EVENT_NONE);
				Check(!cUser.EventPurchase.Exists(e => e.event_id == unEventID && e.product_id == strProductID), API_CODE.API_CODE_PAY_WIDE_PRODUCT_EVENT_ALREADY);
			}
			string strBudget = (nAgeType == (int)AGE_TYPE.AGE_TYPE_00_15) ? "budget_00_15" : (nAgeType == (int)AGE_TYPE.AGE_TYPE_16_19) ? "budget_16_19" : null;
			if (strBudget != null) { Check(cUser.Player.pay_month + cProduct.price <= (uint)M.ServerInt(strBudget), API_CODE.API_CODE_PAY_WIDE_AGE_BUDGET_OVER); }
			cUser.PendingEvent = unEventID;
		}

		/// <summary>
		/// A Google purchase: the receipt ({orderId, productId, purchaseState, developerPayload, purchaseToken}) must be a
		/// purchased product of this store, signed (the signature itself cannot be checked without the store's key).
		/// An order already paid for answers again without paying twice.
		/// </summary>
		object StorePayAndroid(SendStorePay_android cSend)
		{
			StandInUser cUser = Need();
			PacketStructPlayer cPlayer = cUser.Player;
			Check(!string.IsNullOrEmpty(cSend.receipt_sign), API_CODE.API_CODE_PAY_ANDROID_SIGNED_ERR);
			JsonData cReceipt;
			try { cReceipt = JsonMapper.ToObject(cSend.receipt ?? string.Empty); }
			catch (Exception) { throw new ApiError(API_CODE.API_CODE_PAY_ANDROID_RECEIPT_ERR); }
			Check(cReceipt.IsObject && cReceipt.ContainsKey("orderId") && cReceipt.ContainsKey("productId") && cReceipt.ContainsKey("purchaseState")
				&& cReceipt["orderId"].IsString && cReceipt["productId"].IsString && cReceipt["purchaseState"].IsInt, API_CODE.API_CODE_PAY_ANDROID_RECEIPT_ERR);
			Check((int)cReceipt["purchaseState"] == 0, API_CODE.API_CODE_PAY_ANDROID_RECEIPT_ERR);
			string strOrder = "order:" + (string)cReceipt["orderId"];
			string strProduct = (string)cReceipt["productId"];
			MasterDataStoreProduct cProduct = Product(strProduct);
			Check(cProduct != null, API_CODE.API_CODE_PAY_WIDE_PRODUCT_ERR);
			foreach (StandInUser c in m_State.Users) { Check(c == cUser || !c.PaidOrders.Contains(strOrder), API_CODE.API_CODE_PAY_WIDE_USER_NOT_MATCH); }

			RecvStorePayValue_android cValue = new RecvStorePayValue_android();
			List<PacketStructEventPurchase> cEvent = new List<PacketStructEventPurchase>();
			if (!cUser.PaidOrders.Contains(strOrder))
			{
				cUser.PaidOrders.Add(strOrder);
				uint unStone = cProduct.num;
				MasterDataStoreProductEvent cSale = (cUser.PendingEvent != 0) ? ProductEvent(strProduct, cUser.PendingEvent) : null;
				if (cSale != null)
				{
					unStone += cSale.add_chip;
					PacketStructEventPurchase cBought = new PacketStructEventPurchase { product_id = strProduct, event_id = cSale.event_id };
					cUser.EventPurchase.Add(cBought);
					cEvent.Add(cBought);
				}
				cUser.PendingEvent = 0;
				AddStone(cPlayer, 0, unStone);
				cPlayer.pay_total += cProduct.price;
				cPlayer.pay_month += cProduct.price;
			}
			cValue.stone_ct = cPlayer.have_stone;
			cValue.stone_ct_free = cPlayer.have_stone_free;
			cValue.stone_ct_pay = cPlayer.have_stone_pay;
			cValue.pay_total = cPlayer.pay_total;
			cValue.pay_month = cPlayer.pay_month;
			cValue.present_add = 0;
			cValue.event_purchase = cEvent.ToArray();
			return new RecvStorePay_android { result = cValue };
		}

		/// <summary>A purchase the store did not complete: the event product it held is released.</summary>
		object StorePayCancel(SendStorePayCancel cSend)
		{
			StandInUser cUser = Need();
			if (cUser.PendingEvent == cSend.event_id) { cUser.PendingEvent = 0; }
			return new RecvStorePayCancel { result = new RecvStorePayCancelValue() };
		}

		/// <summary>The event products on sale now in this store that this user has not bought.</summary>
		MasterDataStoreProductEvent[] StoreEventList()
		{
			StandInUser cUser = Need();
			return Array.FindAll(M.StoreProductEvent, e => e.active == 2 && InTiming(e.timing_start, e.timing_end)
				&& (e.platform == StoreProductDefineLabel.STORE_ANDROID || e.platform == StoreProductDefineLabel.STORE_ALL)
				&& !cUser.EventPurchase.Exists(b => b.event_id == e.event_id && b.product_id == e.item_after));
		}
	}
}
