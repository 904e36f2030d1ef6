/*
 * Global cameras, one per input kind, read by the input managers.
 */
using UnityEngine;

public static class InputParam {

	public static Camera	m_Camera2D = null;
	public static Camera	m_Camera3D;
	public static Camera	m_CameraDialog;
	public static Camera	m_CameraTutorial;
}
