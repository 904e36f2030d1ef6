using UnityEngine;

/// <summary> アプリ更新シーケンス.cs
/// 
/// </summary>
public class TitleMenuSeqAppVersionUp : LayoutSwitchSeq
{
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// メンテナンスページ通過処理
	/// </summary>
	public void Update()
	{
		// Nothing runs while the page is still switching; this page has no per-frame logic of its
		// own.
		if (LayoutSwitchUpdate() == false)
		{
			return;
		}
	}

	/// <summary>
	/// 外部からのON/OFF制御切替
	/// </summary>
	/// <param name="bActive"></param>
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		if (bActive == false)
		{
			return;
		}
	}

}
