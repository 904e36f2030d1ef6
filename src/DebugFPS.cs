/*
 * Shows a debug frame-rate readout on a child UILabel named "DebugFPS", but only while
 * ResidentParam.m_DebugEnableFPS is set. Each frame it counts the frame and adds up the elapsed
 * time. Once at least 0.5 seconds has built up, it writes the average rate to the label and starts
 * a new window. When the flag is off, the label object is hidden and counting stops.
 */
using UnityEngine;

//*****************************************************************************
// FPSのデバッグ表示
//*****************************************************************************
public class DebugFPS : Singleton<DebugFPS>
{
    /// <summary>
    /// Holds the seconds accumulated in the current averaging window.
    /// </summary>
    [HideInInspector]
    private float m_DebugFPSAveDeltaTotal;      // FPS計算用
    /// <summary>
    /// Counts frames in the current window; it is stored as a float so it can be divided directly.
    /// </summary>
    [HideInInspector]
    private float m_DebugFPSAveDelta        = 0.0f;
    /// <summary>
    /// Sets the length of the averaging window in seconds.
    /// </summary>
    [HideInInspector]
    private float m_DebugFPSAveDeltaCycle   = 0.5f;
    private GameObject m_TextObject;
    private UILabel m_TextLabel;

    //-------------------------------------------------------------------------
    public DebugFPS()
    {

    }
    //-------------------------------------------------------------------------
    // 初期化
    protected override void Awake()                                 
    {
        base.Awake();
    }
    //-------------------------------------------------------------------------
    // 初期化 2
    protected override void Start()
    {
        base.Start();

        m_TextObject = UnityUtil.GetChildNode(this.gameObject, "DebugFPS");
        if (m_TextObject != null)
        {
            m_TextLabel = m_TextObject.GetComponent<UILabel>();
        }
    }
    //-------------------------------------------------------------------------
    void Update()
    {
        //-------------------------- FPS計算用
        if (ResidentParam.m_DebugEnableFPS == false)
        {
            if (UnityUtil.ChkObjectEnabled(m_TextObject))
            {
                // The counters are not touched while disabled, so a partial window left over from
                // before resumes once the flag is turned back on.
                UnityUtil.SetObjectEnabled(m_TextObject, false);
            }
            return;
        }

        if (m_TextLabel == null)
        {
            // Without a label (child missing or lacking UILabel) nothing is counted.
            return;
        }

        // FPS計算
        m_DebugFPSAveDelta++;
        m_DebugFPSAveDeltaTotal += Time.deltaTime;
        if (m_DebugFPSAveDeltaTotal < m_DebugFPSAveDeltaCycle)
        {
            // The label stays hidden until the first full window has built up.
            return;
        }

        if (!UnityUtil.ChkObjectEnabled(m_TextObject))
        {
            UnityUtil.SetObjectEnabled(m_TextObject, true);
        }

        // The guard checks only the current frame's delta, not the window total.
        if (Time.deltaTime > 0.0001f)
        {
            // Average rate is frames divided by seconds, e.g. 31 frames over 0.52 s gives
            // 59.615...
            float flTemp1 = m_DebugFPSAveDelta / m_DebugFPSAveDeltaTotal;
            string temp = string.Empty;

            // Each digit is truncated, not rounded: 59.6153 yields "59" then "." then 6 (596 %
            // 10), 1 (5961 % 10) and 5 (59615 % 10), giving "fps:59.615".
            temp += (int)flTemp1;
            temp += ".";
            temp += (int)((int)(flTemp1 * 10) % 10);
            temp += (int)((int)(flTemp1 * 100) % 10);
            temp += (int)((int)(flTemp1 * 1000) % 10);
            m_TextLabel.text = "fps:" + temp;
        }

        // Both counters reset even when the guard above skipped the label update.
        m_DebugFPSAveDelta = 0.0f;
        m_DebugFPSAveDeltaTotal = 0.0f;
    }
}
