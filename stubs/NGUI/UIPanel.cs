// Part of the NGUI stand-in: a panel that groups and clips widgets; it holds its clip range and alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>Clip centre (x, y) and size (z, w).</summary>
	public Vector4 clipRange = Vector4.zero;
	public float alpha = 1.0f;
}
