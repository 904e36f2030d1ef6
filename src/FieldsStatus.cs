/// <summary>
/// マップの残りアイテム内容、残りパネル.
/// </summary>
public struct FieldsStatus {
	/// <summary>出ているアイテム・梱包中のアイテム.</summary>
	public uint m_PanelItem;
	/// <summary>出ているアイテム・梱包中のアイテム + 梱包完了後のアイテムの合計.</summary>
	public uint m_PanelItemTotal;
	/// <summary>出ているパネルの数.</summary>
	public uint m_PanelCount;
	/// <summary>出ているパネルの数 + 出るはずの残りパネルの数.</summary>
	public uint m_PanelTotal;

	/// <summary>残りの出ている金額分.</summary>
	public uint	m_Money;

	/// <summary>残りの出ている金額分 + 出るはずの金額分.</summary>
	public uint	m_MoneyTotal;
}
