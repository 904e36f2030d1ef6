// Stands in for the Partytrack install-tracking SDK: sends nothing; it only records that tracking was started.
using UnityEngine;

public class Partytrack
{
	public static void start(int appId, string appKey)
	{
		Debug.Log("Partytrack start: " + appId);
	}
}
