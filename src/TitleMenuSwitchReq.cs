/*
 * Holds one title-menu switch request: a unique request ID, the next sequence as an int, and a
 * fast flag.
 */
using UnityEngine;

/// <summary>
/// タイトルメニューシーケンス切り替えリクエスト.
/// </summary>
public class TitleMenuSwitchReq
{
    public int              m_SwitchRequstUniqueID;     //!< リクエストごとのユニーク.
    public int              m_SwitchRequstNextSeq;      //!< 次のシーケンス.
    public bool             m_SwitchRequstFast;         //!< 終了シーケンスをスキップする移動.
}
