/*
 * Exposes one static Rand that every caller shares. The field is seeded from the time when the
 * class is first used, and Start reseeds it from the time and logs the seed, so values drawn
 * before Start come from the earlier seed.
 */
using UnityEngine;

/**
 * ランダム管理<br> 
 * <br>
 */
public class RandManager : Singleton<RandManager>
{
	private static Rand m_Rand = new Rand();

	// Use this for initialization
	protected override void Start () {
		
		base.Start();

		uint unSeed = (uint)(TimeUtil.ConvertLocalTimeToServerTime(System.DateTime.Now) % 4294967295);

		m_Rand.SetRandSeed(unSeed);

		Debug.Log("RandSeed - [ " + System.DateTime.Now + " , " + unSeed);

	}

	//---------------------------------------------------
	// ランダム値を取得(0～UINT_MAXの範囲)
	//---------------------------------------------------
	public static uint GetRand()
	{
		if (m_Rand == null)
		{
			return (uint)UnityEngine.Random.Range(0, 10000);
		}
		return m_Rand.GetRand();
	}

	//---------------------------------------------------
	// ランダム値を取得(min～maxの範囲)
	//---------------------------------------------------
	public static uint GetRand(uint nMin, uint nMax)
	{
		// Forwards to Rand.GetRand(nMin, nMax), so nMax is excluded and nMax <= nMin yields nMin.
		return m_Rand.GetRand(nMin, nMax);
	}
}
