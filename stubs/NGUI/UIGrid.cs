// Part of the NGUI stand-in: lays out its children; a reposition request is taken on the next frame.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public bool repositionNow = false;

	public void Reposition()
	{
		repositionNow = false;
	}

	void Update()
	{
		if (repositionNow)
		{
			Reposition();
		}
	}
}
