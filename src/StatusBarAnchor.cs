/*
 * Zeroes this object's local position at Start, then removes this component on the first Update.
 */
using UnityEngine;

public class StatusBarAnchor : MonoBehaviour
{
	private void Start()
	{
		base.gameObject.transform.localPosition = Vector3.zero;
	}

	private void Update()
	{
		Object.DestroyImmediate(this);
	}
}
