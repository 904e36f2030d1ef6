/*
 * Draws a rectangular selection frame from four line sprites found under the object. SetSelect
 * moves the frame's root to a centre point and places each line on one edge, stretching it to the
 * frame's width or height. SetSpriteColor tints all four lines. The child lines are looked up
 * once, on the first call to SetSelect or SetObjectLink.
 */
using UnityEngine;

/// <summary>
/// メインメニューフッター選択ボックス.
/// </summary>
public class MainMenuPartsFooterMenuSelect : MonoBehaviour {
	/// <summary>
	/// リンクしてるオブジェクト群.
	/// </summary>
	const int LINKER_LINE_TOP			= 0;
	const int LINKER_LINE_BOTTOM		= 1;
	const int LINKER_LINE_LEFT			= 2;
	const int LINKER_LINE_RIGHT			= 3;
	const int LINKER_MAX				= 4;

	bool								m_LinkerObjectCheck;

	/// <summary>
	/// ラベルを保持するオブジェクト達.
	/// </summary>
	GameObject[]						m_LinkerObject			= new GameObject[LINKER_MAX];

	/// <summary>
	/// 座標とスケールを入れて更新する.
	/// </summary>
	/// <param name="vecCenter">Center.</param>
	/// <param name="Scale">Scale.</param>
	public void SetSelect( Vector2 vecCenter, Vector2 Scale )
	{
		// リンクオブジェクトチェック
		SetObjectLink();

		// 座標の指定.
		// ベース.
		{
			// Only x and y are replaced, so the root keeps its z.
			Vector3	vecBase	= gameObject.transform.localPosition;
			vecBase.x		= vecCenter.x;
			vecBase.y		= vecCenter.y;
			gameObject.transform.localPosition	= vecBase;
		}
		// 上.
		{
			Vector3	vecPos				=	m_LinkerObject[LINKER_LINE_TOP].transform.localPosition;
			// Example: a Scale of (200, 80) puts the top line at y 40 and the bottom line at y
			// -40, both with x scale 200. It puts the left and right lines at x -100 and 100, both
			// with y scale 80.
			vecPos.y					=	Scale.y * 0.5f;
			m_LinkerObject[LINKER_LINE_TOP].transform.localPosition		= vecPos;

			Vector3	vecScale			=	m_LinkerObject[LINKER_LINE_TOP].transform.localScale;
			vecScale.x					=	Scale.x;
			m_LinkerObject[LINKER_LINE_TOP].transform.localScale		= vecScale;
		}
		// 下.
		{
			Vector3	vecPos				=	m_LinkerObject[LINKER_LINE_BOTTOM].transform.localPosition;
			vecPos.y					=	Scale.y * 0.5f * -1.0f;
			m_LinkerObject[LINKER_LINE_BOTTOM].transform.localPosition	= vecPos;

			Vector3	vecScale			=	m_LinkerObject[LINKER_LINE_BOTTOM].transform.localScale;
			vecScale.x					=	Scale.x;
			m_LinkerObject[LINKER_LINE_BOTTOM].transform.localScale	= vecScale;
		}
		// 左.
		{
			// The side lines keep their own y and z and take only x from the width.
			Vector3	vecPos				=	m_LinkerObject[LINKER_LINE_LEFT].transform.localPosition;
			vecPos.x					=	Scale.x * 0.5f * -1.0f;
			m_LinkerObject[LINKER_LINE_LEFT].transform.localPosition	= vecPos;

			Vector3	vecScale			=	m_LinkerObject[LINKER_LINE_LEFT].transform.localScale;
			vecScale.y					=	Scale.y;
			m_LinkerObject[LINKER_LINE_LEFT].transform.localScale	= vecScale;
		}
		// 右
		{
			Vector3	vecPos				=	m_LinkerObject[LINKER_LINE_RIGHT].transform.localPosition;
			vecPos.x					=	Scale.x * 0.5f;
			m_LinkerObject[LINKER_LINE_RIGHT].transform.localPosition	= vecPos;

			Vector3	vecScale			=	m_LinkerObject[LINKER_LINE_RIGHT].transform.localScale;
			vecScale.y					=	Scale.y;
			m_LinkerObject[LINKER_LINE_RIGHT].transform.localScale	= vecScale;
		}
	}

	/// <summary>
	/// オブジェクトの色を変更する.
	/// </summary>
	public void SetSpriteColor( Color cColor )
	{
		// Does not link the children itself, so SetSelect or SetObjectLink must have run first.
		UnityUtil.SetUISpriteColor( m_LinkerObject[LINKER_LINE_TOP], cColor );
		UnityUtil.SetUISpriteColor( m_LinkerObject[LINKER_LINE_BOTTOM], cColor );
		UnityUtil.SetUISpriteColor( m_LinkerObject[LINKER_LINE_RIGHT], cColor );
		UnityUtil.SetUISpriteColor( m_LinkerObject[LINKER_LINE_LEFT], cColor );
	}

	// #### オブジェクト連携 ####
	/// <summary>
	/// オブジェクト設定.
	/// </summary>
	public void SetObjectLink( ){
		// Repeated calls return at once and keep the references found the first time.
		if( m_LinkerObjectCheck == true ){
			return;
		}

		// プレハブから.
		m_LinkerObject[LINKER_LINE_TOP]		= UnityUtil.GetChildNode( gameObject, "Line_Top" );
		m_LinkerObject[LINKER_LINE_BOTTOM]	= UnityUtil.GetChildNode( gameObject, "Line_Bottom" );
		m_LinkerObject[LINKER_LINE_LEFT]	= UnityUtil.GetChildNode( gameObject, "Line_Left" );
		m_LinkerObject[LINKER_LINE_RIGHT]	= UnityUtil.GetChildNode( gameObject, "Line_Right" );

		m_LinkerObjectCheck	= true;
	}
}
