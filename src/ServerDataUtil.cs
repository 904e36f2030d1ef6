using System;
using ServerDataDefine;

/// <summary>
/// サーバーデータ関連の便利関数.
/// </summary>
public static class ServerDataUtil
{
	/// <summary>
	/// ビットフラグの確認. Bit n lives in byte n / 8, bit n % 8 (lowest bit first), as the server
	/// writes flag_quest_clear, flag_unit_get and flag_unit_check.
	/// </summary>
	public static bool ChkBitFlag(ref byte[] acFlag, uint unBit)
	{
		if (acFlag == null || (unBit >> 3) >= acFlag.Length) { return false; }

		return (acFlag[unBit >> 3] & (1 << (int)(unBit & 7))) != 0;
	}

	/// <summary>
	/// ビットフラグの追加. The array grows when the bit is past its end.
	/// </summary>
	public static void AddBitFlag(ref byte[] acFlag, uint unBit)
	{
		int nSize = (int)(unBit >> 3) + 1;
		if (acFlag == null || acFlag.Length < nSize) { Array.Resize(ref acFlag, nSize); }

		acFlag[unBit >> 3] |= (byte)(1 << (int)(unBit & 7));
	}

	/// <summary>
	/// ユニットのパーティコスト. An empty slot or an unknown chara costs 0.
	/// </summary>
	public static int GetPacketUnitCost(PacketStructUnit cUnit)
	{
		if (cUnit == null) { return 0; }

		MasterDataParamChara cCharaMaster = MasterDataUtil.GetCharaParamFromID(cUnit.id);
		if (cCharaMaster == null) { return 0; }

		return cCharaMaster.party_cost;
	}
}
