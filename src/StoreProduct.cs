/*
 * Pairs a master product row with its display price and event replacement data. product_id,
 * product_num and product_price read straight from product, so product_active must be true before
 * they are used.
 */
using System;

/// <summary>
/// ストア商品情報：マスターの商品と、イベントによる差し替え情報
/// </summary>
public class StoreProduct
{
	public MasterDataStoreProduct	product;					// マスター商品情報
	public string					product_price_format;		// 表示用価格

	public uint						event_id;					// イベントID（0:通常商品）
	public uint						add_chip;					// イベントの追加チップ数
	public uint						count_draw;					// 2:残り時間を表示
	public uint						kind;						// イベント種類
	public string					event_caption;				// イベントキャプション
	public string					event_text;					// イベントテキスト
	public TimeSpan					remaining_time;				// イベント残り時間

	public bool		product_active	{ get { return product != null; } }
	public string	product_id		{ get { return product.id; } }
	public uint		product_num		{ get { return product.num; } }
	public uint		product_price	{ get { return product.price; } }
}
