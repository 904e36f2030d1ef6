// Part of the NGUI stand-in: the root of a UI; it holds the height the UI is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	// The game's UI is laid out for 640x960.
	public int manualHeight = 960;
}
