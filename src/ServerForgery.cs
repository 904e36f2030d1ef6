/*
 * Keeps a local copy of the player's profile so the game can run without server traffic.
 * UserParamLoad copies fields from UserDataAdmin's loaded player packet into m_SaveUser.
 * CreateMobUser then builds friend entries from that copy, so UserParamLoad must run first for
 * those friends to carry a real name, rank and unit.
 */
using UnityEngine;

//==============================================
// サーバー偽装：通信せずに動かす時の仮のユーザー情報
//==============================================
public class ServerForgery : Singleton<ServerForgery>
{
	[HideInInspector]
	public ServerForgerySaveUser	m_SaveUser = new ServerForgerySaveUser();

	//! 端末に読み込み済みのプレイヤー情報を取り込む
	public void UserParamLoad()
	{
		// Leaves m_SaveUser untouched when no player data is loaded yet.
		if( Singleton<UserDataAdmin>.Instance == null || Singleton<UserDataAdmin>.Instance.m_StructPlayer == null )
		{
			return;
		}
		ServerDataDefine.PacketStructPlayer cPlayer = Singleton<UserDataAdmin>.Instance.m_StructPlayer;
		// Identity fields are copied only when the packet has a user block; rank, currencies,
		// stamina and units are copied either way.
		if( cPlayer.user != null )
		{
			m_SaveUser.user_id		= cPlayer.user.user_id;
			m_SaveUser.user_name	= cPlayer.user.user_name;
			m_SaveUser.user_group	= cPlayer.user.user_group;
		}
		m_SaveUser.player_rank			= cPlayer.rank;
		m_SaveUser.player_exp			= cPlayer.exp;
		m_SaveUser.have_money			= cPlayer.have_money;
		m_SaveUser.have_stone			= cPlayer.have_stone;
		m_SaveUser.have_stone_free		= cPlayer.have_stone_free;
		m_SaveUser.have_stone_pay		= cPlayer.have_stone_pay;
		m_SaveUser.have_friend_pt		= cPlayer.have_friend_pt;
		m_SaveUser.have_ticket			= cPlayer.have_ticket;
		m_SaveUser.stamina_now			= cPlayer.stamina_now;
		m_SaveUser.stamina_max			= cPlayer.stamina_max;
		m_SaveUser.unit_list			= cPlayer.unit_list;
		m_SaveUser.unit_party_assign	= cPlayer.unit_party_assign;
		m_SaveUser.unit_party_current	= cPlayer.unit_party_current;
	}

	//! 仮のフレンド：取り込んだユーザーの先頭のユニットを持つ
	public ServerDataDefine.PacketStructFriend CreateMobUser( uint unUserID, ServerDataDefine.FRIEND_STATE eState )
	{
		// user_id comes from the caller, but name and rank come from the loaded player, so every
		// mob friend shows the player's own name and rank.
		ServerDataDefine.PacketStructFriend cFriend = new ServerDataDefine.PacketStructFriend();
		cFriend.user_id			= unUserID;
		cFriend.user_name		= m_SaveUser.user_name;
		cFriend.user_rank		= m_SaveUser.player_rank;
		cFriend.friend_state	= (uint)eState;
		// The unit stays unset when the player has no units or the first slot is null; otherwise a
		// new unit is filled by Copy rather than sharing unit_list[0].
		if( m_SaveUser.unit_list != null && m_SaveUser.unit_list.Length > 0 && m_SaveUser.unit_list[0] != null )
		{
			cFriend.unit = new ServerDataDefine.PacketStructUnit();
			cFriend.unit.Copy( m_SaveUser.unit_list[0] );
		}
		return cFriend;
	}
}
