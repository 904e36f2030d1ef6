/*
 * Plain data holder for one scratch panel: its object with front, back and plus child objects, its
 * animation script, a sequence value from the PANEL_SEQ_ constants and a touch number, both
 * starting at -1.
 */
using UnityEngine;

public class ScratchPanel
{
	public const int PANEL_SEQ_NONE = -1;
	public const int PANEL_SEQ_SELECT = 0;
	public const int PANEL_SEQ_SELECT_OPEN = 1;
	public const int PANEL_SEQ_MAX = 2;
	
	//======================================
	//メンバー変数
	//======================================
	//現在のパネルオブジェクトのポインタ
	public GameObject m_ScratchPanelObj = null;
	//現在のパネルオブジェクトのポインタ
	public GameObject m_ScratchPanelObjFront = null;
	//現在のパネルオブジェクトのポインタ
	public GameObject m_ScratchPanelObjBack = null;
	//現在のパネルオブジェクトのポインタ
	public GameObject m_ScratchPanelObjPlus = null;
	//パネルのアニメスクリプト
	public AnimationClipScratch m_ScratchAnimation = null;
	//パネルのシーケンス
	public int m_ScratchSeq = PANEL_SEQ_NONE;
	//パネルのタッチ番号
	public int m_ScratchTouchNum = -1;
	
	
};
