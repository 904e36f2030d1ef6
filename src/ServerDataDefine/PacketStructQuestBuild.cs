/*
 * Layout of a built quest: panels and bosses for each floor, plus battle, item, trap and drop
 * lists that other entries refer to by unique_id.
 */
using System;

namespace ServerDataDefine
{
	//クエスト構築情報
	[Serializable]
	public class PacketStructQuestBuild
	{
		public PacketStructQuestBuildPanel[] panel;				//フロア毎のパネル
		public int[] boss;										//フロア毎のボス(0:なし)
		public int floor_count;
		public int under;
		public PacketStructQuestBuildBattle[] list_battle;		//unique_id で参照
		public PacketStructQuestBuildItem[] list_item;
		public PacketStructQuestBuildTrap[] list_trap;
		public PacketStructQuestBuildDrop[] list_drop;
	}
}
