/*
 * Plain data holder that pairs a help entry's title and detail text with an integer category code.
 */
using UnityEngine;

public class HelpStruct
{
	public const int HELP_TYPE_RULE = 0;
	public const int HELP_TYPE_TECH = 1;
	public const int HELP_TYPE_USEFUL = 2;

	public string m_HelpTitle;
	public string m_HelpDetail;
	/// <summary>
	/// Nothing here checks this value, so the constructor stores any int.
	/// </summary>
	public int m_HelpType;

	public HelpStruct()
	{
	}

	public HelpStruct(string strTitle, string strDetail, int nType)
	{
		m_HelpTitle = strTitle;
		m_HelpDetail = strDetail;
		m_HelpType = nType;
	}
}
