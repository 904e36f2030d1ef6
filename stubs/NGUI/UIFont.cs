// Part of the NGUI stand-in: a bitmap font asset; labels only hold a reference to it.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
