/// <summary>
/// プレイヤーが最初に選んだパーティ : PacketStructPlayer.first_select_num (default party ID 1..3).
/// </summary>
public class PlayerProfileIconData
{
	public enum TYPE
	{
		LOW				= 1,	// パーティ1
		MEAN_SIX_SIDES	= 2,	// パーティ2
		QUEEN			= 3,	// パーティ3
	}
}
