/*
 * Displays a number on a label, capped at a limit; when the value exceeds the limit it shows the
 * limit plus a limit-over symbol. SetupData sets the limit and forces a redraw, and later SetNum
 * calls update the display only when the value changes.
 */
using UnityEngine;

public class MainMenuPartsHeaderCounter : MonoBehaviour {

	private const int LINKER_LABEL_COUNT                    = 0;
	private const int LINKER_LIMIT_OVER_SYMBOL              = 1;

	private const int LINKER_MAX                            = 2;
		
	private UnityEngine.GameObject[] m_LinkerObject         = new UnityEngine.GameObject[LINKER_MAX];
	private bool                     m_LinkerObjectCheck    = false;
	private uint                     m_unCounterLimit       = 0;
	private uint                     m_unOldCounterNum      = 0;
	
	private void Start()
	{
		// カウンター０からスタートして値が設定でセットで終了したい
		// だから先に終了しちゃう
		
		SetObjectLink();
		
		// SetupData and SetNum still work when called directly, whatever this flag is.
		this.enabled = false;
	}

	public void SetupData(uint unCounterLimit, uint unCounterNum)
	{
		SetObjectLink();

		m_unCounterLimit  = unCounterLimit;
		// The bitwise complement always differs from the new value, so SetNum below never skips
		// its first draw; for example, 5 stores 0xFFFFFFFA.
		m_unOldCounterNum = ~unCounterNum;

		SetNum(unCounterNum);
	}
	
	public void SetNum(uint unCounterNum)
	{	
		string			str_work  = string.Empty;
		
		bool bLimitOverSymboldisp = false;

		if(unCounterNum == m_unOldCounterNum)
		{
			return;	
		}
		
		m_unOldCounterNum = unCounterNum;

		// With limit 9999, the value 12000 shows "9,999" with the symbol, while 9999 shows "9,999"
		// without it; "#,0" adds group separators.
		if(m_unCounterLimit < unCounterNum )
		{
			str_work = m_unCounterLimit.ToString("#,0");
			bLimitOverSymboldisp = true;
		}
		else
		{
			str_work = unCounterNum.ToString("#,0");
			bLimitOverSymboldisp = false;
		}

		if(m_LinkerObject[LINKER_LABEL_COUNT]!=null)
		{
			UnityUtil.SetUILabelValue( m_LinkerObject[LINKER_LABEL_COUNT] , str_work );
		}

		if(m_LinkerObject[LINKER_LIMIT_OVER_SYMBOL]!=null)
		{
			UnityUtil.SetObjectEnabledOnce( m_LinkerObject[LINKER_LIMIT_OVER_SYMBOL], bLimitOverSymboldisp );					
		}
	}
	
	public void SetObjectLink()
	{	
		//一回呼んでいれば
		if(m_LinkerObjectCheck == true)
		{
			return;	
		}
		
		m_LinkerObject[LINKER_LABEL_COUNT]		   = UnityUtil.GetChildNode( this.gameObject, "LabelCount");
		m_LinkerObject[LINKER_LIMIT_OVER_SYMBOL]   = UnityUtil.GetChildNode( this.gameObject, "LimitOverSymbol");

		m_LinkerObjectCheck												= true;
	}
}
