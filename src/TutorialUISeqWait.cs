using UnityEngine;


//===================================================================
//Content    : Tutorial wait
//===================================================================
public class TutorialUISeqWait : LayoutSwitchSeq
{
	/// <summary>
	/// Init setting.
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Updates every frame.
	/// </summary>
	public void Update()
	{
		// There is no per-frame work. This step only lets the base class run the layout switch.
		if (!LayoutSwitchUpdate())
		{
			return;
		}

	}
	#region LayoutSwitchSeq

	/// <summary>
	/// Layou switch setting.
	/// </summary>
	/// <param name="bActive">If set to <c>true</c> b active.</param>
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		
		// The common header player parameters are hidden while this wait step is active.
		if (bActive)
		{
			//Common head nav info Display
			Singleton<MainMenuManager>.Instance.SetFixLayerPlayerParamDraw(false);
		}
	}
	#endregion
}
