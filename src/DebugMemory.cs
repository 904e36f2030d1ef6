/*
 * Shows a debug memory readout on a child UILabel named "DebugMemory" while
 * ResidentParam.m_DebugEnableMemory is set. Each frame it shows current and peak figures from both
 * the GC managed heap and the Unity Profiler, all in whole megabytes.
 */
using UnityEngine;

public class DebugMemory : Singleton<DebugMemory>
{
	private GameObject m_TextObject;
	private UILabel m_TextLabel;
	/// <summary>
	/// Peak GC-reported managed memory in MB; it only ever rises for the life of this object.
	/// </summary>
	private long m_MemoryPeek	= 0;
	/// <summary>
	/// Peak Profiler allocated memory in MB, updated the same way.
	/// </summary>
	private long m_MemoryPeek2	= 0;

    //-------------------------------------------------------------------------
    // 初期化 2
    protected override void Start()
    {
        base.Start();

        m_TextObject = UnityUtil.GetChildNode(this.gameObject, "DebugMemory");
        if (m_TextObject != null)
        {
            m_TextLabel = m_TextObject.GetComponent<UILabel>();
        }
    }
    //-------------------------------------------------------------------------
	public void Update()
	{
        if (ResidentParam.m_DebugEnableMemory == false)
		{
            if (UnityUtil.ChkObjectEnabled(m_TextObject))
            {
                UnityUtil.SetObjectEnabled(m_TextObject, false);
            }
			return;
		}
        if (m_TextLabel == null)
        {
            return;
        }
        if (!UnityUtil.ChkObjectEnabled(m_TextObject))
        {
            UnityUtil.SetObjectEnabled(m_TextObject, true);
        }

        // メモリを計算
		long clMemory = System.GC.GetTotalMemory(false) / 1024L / 1024L;		// MByte
		// The device's total system memory in MB, shown next to the GC figure.
		int iTotalMemory = SystemInfo.systemMemorySize;					// MByte
		if(m_MemoryPeek < clMemory )
		{
			m_MemoryPeek = clMemory;
		}

        // Integer division truncates, so 1.9 MB shows as 1.
        uint uiMemory = Profiler.GetTotalAllocatedMemory() / 1024 / 1024;
        uint uiTotalMemory = Profiler.GetTotalReservedMemory() / 1024 / 1024;
		if(m_MemoryPeek2 < uiMemory )	// HeapSize
		{
			m_MemoryPeek2 = uiMemory;
		}

		m_TextLabel.text = "HeapSize :" + uiMemory + " / " + uiTotalMemory + " (MB) - Max:" + m_MemoryPeek2 + "(MB)\nuseMemory:"  + clMemory + " / " + iTotalMemory + " (MB) - Max:" + m_MemoryPeek + "(MB)";
	}
}
