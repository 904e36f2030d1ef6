/**
 * ランダム<br>
 * <br>
 * XorShiftアルゴリズムを使用して疑似乱数生成を行うクラス.<br>
 */
public class Rand
{
	//ランダムシード
	private uint m_RandSeed;
	
	//ランダム引数
	private uint m_RandValueX;
	private uint m_RandValueY;
	private uint m_RandValueZ;
	private uint m_RandValueW;
	
	/**
	 * コンストラクタ<br>
	 */
	public Rand()
	{
		//デフォルトの値を設定
		SetRandSeed((uint)(TimeUtil.ConvertLocalTimeToServerTime(System.DateTime.Now) % 4294967295));
	}

	/**
	 * シードの設定<br>
	 */
	public void SetRandSeed(uint nSeed)
	{
		// Only W takes the seed, and X, Y and Z restart from fixed values. Equal seeds therefore
		// replay the same sequence, and a zero seed still leaves the state non-zero.
		m_RandValueX = 123456789;
		m_RandValueY = 362436069;
		m_RandValueZ = 521288629;
		m_RandValueW = nSeed;
		m_RandSeed = nSeed;
	}
	
	/**
	 * シードの取得<br>
	 */
	public uint GetRandSeed()
	{
		return m_RandSeed;
	}
		
	/**
	 * ランダム値を取得(0～UINT_MAXの範囲)<br>
	 */
	public uint GetRand()
	{
		uint nTemp;
		// Each call shifts the four words down and drops the old X. The new W is mixed from the
		// old X and the old W, then both stored and returned.
		nTemp = (m_RandValueX ^ ( m_RandValueX << 11));
		m_RandValueX = m_RandValueY;
		m_RandValueY = m_RandValueZ;
		m_RandValueZ = m_RandValueW;
		m_RandValueW = (m_RandValueW ^ (m_RandValueW >> 19)) ^ (nTemp ^ (nTemp >> 8));
		return m_RandValueW;
	}

	/**
	 * ランダム値を取得(min～maxの範囲)<br>
	 */
	public uint GetRand(uint nMin, uint nMax)
	{
		//パラメータチェック
		if (nMax <= nMin){
			return nMin;
		}
		// The result lies from nMin to nMax - 1, and nMax itself never appears: GetRand(1, 1000)
		// gives 1 to 999.
		return (GetRand() % (nMax - nMin)) + nMin;
	}
};
