// Part of the NGUI stand-in: marks an object whose drag moves the draggable panel above it.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
}
