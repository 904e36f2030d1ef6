/*
 * Loading-wait dialog sequence that only runs the base layout switching and adds no input handling
 * or setup of its own.
 */
using UnityEngine;

/*
	ロード中ダイアログシーケンス
*/
public class MainMenuDialogSeqWait : LayoutSwitchSeq
{
	protected override void Start()
	{
		base.Start();
	}

	public void Update( )
	{
		if( LayoutSwitchUpdate() == false )
		{
			return;
		}
	}

	protected override void LayoutSwitchSetting( bool bActive )
	{
		base.LayoutSwitchSetting( bActive );
		if( bActive == false )
		{
			return;
		}
	}
}
