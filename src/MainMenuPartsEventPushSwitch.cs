/*
 * Tracks an on/off push switch for the main menu. InitObjectLink stores the root object and its
 * "ButtonOn" child, and then every SetValue shows or hides that child. IsHitSwitch reports whether
 * a touched object is the root. Until InitObjectLink has run, SetValue does nothing and
 * IsHitSwitch returns false.
 */
using UnityEngine;

/// <summary>
/// メインメニュー用プッシュスイッチ描画.
/// </summary>
public class MainMenuPartsEventPushSwitch 
{
	const int	OBJECT_ROOT	= 0;
	const int	OBJECT_ON	= 1;
	const int	OBJECT_MAX	= 2;

	bool		m_ObjectLinked		= false;
	bool		m_NowValue			= false;
	GameObject[]	m_ObjectRefer	= new GameObject[ OBJECT_MAX ];

	/// <summary>
	/// オブジェクトリンク設定.
	/// </summary>
	public void InitObjectLink( GameObject rootObject, bool value ){
		m_ObjectRefer[ OBJECT_ROOT		]	= rootObject;
		m_ObjectRefer[ OBJECT_ON		]	= UnityUtil.GetChildNode( m_ObjectRefer[OBJECT_ROOT] , "ButtonOn");

		m_ObjectLinked	= true;
		// The link flag is set before SetValue so that this first call is not ignored.
		SetValue( value );
	}
	/// <summary>
	/// 値設定.
	/// </summary>
	public void SetValue( bool value ){
		if( m_ObjectLinked == false ){
			return;
		}
		m_NowValue	= value;

		UnityUtil.SetObjectEnabledOnce( m_ObjectRefer[ OBJECT_ON ], m_NowValue );
	}
	/// <summary>
	/// スイッチに対してヒット判定も行う.
	/// </summary>
	public bool IsHitSwitch( GameObject hitObject ){
		if( m_ObjectLinked == false ){
			return false;
		}
		// 目的オブジェクトにヒットしているか判定する.
		if( hitObject	== m_ObjectRefer[OBJECT_ROOT] ){
			return true;
		}
		return false;
	}
}
