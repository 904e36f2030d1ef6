/// <summary>
/// ストア商品一覧：ショップ画面が表示する商品と、イベントによる差し替え商品
/// </summary>
public static class StoreParam
{
	/// <summary>
	/// True asks the shop page (and the in-game Buy stones) to fetch the product events again before it shows the list.
	/// </summary>
	public static bool				m_StoreProductEventRenew	= true;

	// 通常商品（ストア表示順）と、同じ位置の差し替え商品（差し替え無しは null）
	public static StoreProduct[]	m_StoreProductBase			= null;
	public static StoreProduct[]	m_StoreProductChanged		= null;

	/// <summary>
	/// 現在時刻の商品一覧を作成
	/// </summary>
	public static void SetupStoreProductListNow()
	{
		TemplateList<StoreProduct> cBase = new TemplateList<StoreProduct>();
		TemplateList<StoreProduct> cChanged = new TemplateList<StoreProduct>();
		if (Singleton<StoreManager>.Instance != null)
		{
			for (int i = 0; ; i++)
			{
				StoreProduct cProduct = Singleton<StoreManager>.Instance.GetProductFromNum(i);
				if (cProduct == null)
				{
					break;
				}
				cBase.Add(cProduct);
				cChanged.Add(Singleton<StoreManager>.Instance.ReplaceEventProduct(cProduct));
			}
		}
		m_StoreProductBase = cBase.ToArray();
		m_StoreProductChanged = cChanged.ToArray();
	}

	public static StoreProduct GetStoreProductBase(int nIdx)
	{
		if (m_StoreProductBase == null || nIdx < 0 || nIdx >= m_StoreProductBase.Length)
		{
			return null;
		}
		return m_StoreProductBase[nIdx];
	}

	public static StoreProduct GetStoreProductChanged(int nIdx)
	{
		if (m_StoreProductChanged == null || nIdx < 0 || nIdx >= m_StoreProductChanged.Length)
		{
			return null;
		}
		return m_StoreProductChanged[nIdx];
	}
}
