/*
 * Passes its game object and false to UnityUtil.SetObjectEnabledOnce at Start.
 */
using UnityEngine;

public class StatusBarAreaShow : MonoBehaviour
{
	private const int STATUSBAR_AREA_IOS = 40;

	private void Start()
	{
		UnityUtil.SetObjectEnabledOnce(base.gameObject, false);
	}

	private void Update()
	{
	}
}
