using UnityEngine;

public static class InjusticeUtil
{
	/// <summary>
	/// 値をセットする
	/// </summary>
	/// <param name="rtParamBuf">Rt parameter buffer.</param>
	/// <param name="cParam">C parameter.</param>
	public static void SetParam<T>(ref T rtParamBuf, T cParam )
	{
		// Writes through the reference, so the caller's own variable changes.
		rtParamBuf = cParam;
		
		return;
	}

}
