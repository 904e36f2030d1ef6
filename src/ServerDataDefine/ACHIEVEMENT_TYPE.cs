/*
 * Achievement kinds by their master-data number. Only 13 and 14 have names here.
 */
namespace ServerDataDefine
{
	//MasterDataAchievementConverted.achievement_type
	public enum ACHIEVEMENT_TYPE
	{
		ACHIEVEMENT_TYPE13 = 13,	//クリア回数
		ACHIEVEMENT_TYPE14 = 14,	//ユニット数
	};
}
