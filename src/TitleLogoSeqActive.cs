/*
 * A title-logo sequence step. When activated it writes a fixed version string into a "Version"
 * child label if one exists, and when disabled it destroys the two inspector-assigned logo
 * objects.
 */
using UnityEngine;

public class TitleLogoSeqActive : LayoutSwitchSeq
{
	private const string TITLELOGO_RES_DIR = "prefab/title/";
	private const string TITLELOGO_BG_LV_0 = "FixLayerBG";
				
	[SerializeField] GameObject	m_TitleLogoPrefab			= null;				
	[SerializeField] GameObject	m_TitleLogoChara			= null;				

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
	
        GameObject pVerObj = UnityUtil.GetChildNode(this.gameObject, "Version");
        if (pVerObj != null)
        {
            UnityUtil.SetUILabelValue(pVerObj, "Version 3.2.0");
        }
	}

	/// <summary>
	/// Setting each field to null after Destroy makes a second call skip the destroys. The method
	/// returns false in every case.
	/// </summary>
	public override bool LayoutSwitchEventDisableAfter()
	{
		if (m_TitleLogoPrefab != null)
		{
			Destroy(m_TitleLogoPrefab);
			m_TitleLogoPrefab = null;
		}		
		
		if (m_TitleLogoChara != null)
		{
			Destroy(m_TitleLogoChara);
			m_TitleLogoChara = null;
		}
		
		return false;
	}


}
