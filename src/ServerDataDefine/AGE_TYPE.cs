/*
 * Purchaser age brackets: 0 for NONE, then 1 to 3 in rising age.
 */
namespace ServerDataDefine
{
	//購入者の年齢区分
	public enum AGE_TYPE
	{
		AGE_TYPE_NONE,
		AGE_TYPE_00_15,
		AGE_TYPE_16_19,
		AGE_TYPE_20_xx,
	};
}
