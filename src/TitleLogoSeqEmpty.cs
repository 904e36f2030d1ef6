/*
 * A sequence step with no content of its own, which only passes its Start, Update gate and switch
 * setting on to LayoutSwitchSeq.
 */
using UnityEngine;

public class TitleLogoSeqEmpty : LayoutSwitchSeq
{
	protected override void Start() 
	{
		base.Start();
	}
	
	public void Update()
	{
		if (LayoutSwitchUpdate() == false)
			return;
	}
	
	protected override void LayoutSwitchSetting(bool bActive)
	{
		base.LayoutSwitchSetting(bActive);
		
		if (bActive == false)
			return;
	}
}
