// Part of the NGUI stand-in: a slider (gauges); it holds its value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1.0f;
}
