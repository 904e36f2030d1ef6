/*
 * Pairs an API_CODE with an API_CODETYPE; the irregular variant adds a SERVER_API and builds its
 * inner pair through the ResultCodeType constructor.
 */
using ServerDataDefine;

public class ResultCodeType
{
	public API_CODETYPE			m_CodeType;
	public API_CODE				m_Code;
	
	public ResultCodeType( API_CODE eCode, API_CODETYPE eCodeType )
	{
		m_Code = eCode;
		m_CodeType = eCodeType;
	}
}

public class ResultCodeTypeIrregular
{
	public SERVER_API				m_APIType;
	public ResultCodeType			m_ResultCodeType;
	
	public ResultCodeTypeIrregular( SERVER_API eAPI, API_CODE eCode, API_CODETYPE eCodeType )
	{
		m_APIType = eAPI;
		m_ResultCodeType = new ResultCodeType( eCode, eCodeType );
	}
}
