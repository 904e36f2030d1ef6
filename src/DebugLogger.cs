using UnityEngine;

/// <summary>
/// デバッグログの記録
/// Keeps the latest LOG_MAX entries with their time, and writes each to the log.
/// </summary>
public static class DebugLogger
{
	private const int LOG_MAX = 100;

	private static TemplateList<DebugLoggerParam> s_LogList = new TemplateList<DebugLoggerParam>();

	public static void StatAdd(string strMessage)
	{
		DebugLoggerParam cParam = new DebugLoggerParam();
		cParam.cLogInputTime = System.DateTime.Now;
		cParam.strLogMessage = strMessage;

		if (s_LogList.m_BufferSize >= LOG_MAX)
		{
			s_LogList.RemoveAt(0);
		}
		s_LogList.Add(cParam);

		Debug.Log("DebugLogger : " + strMessage);
	}
}
