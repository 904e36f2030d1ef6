// Part of the engine stand-in: touch, mouse and key state, fed by Host.Tap/Host.PressBack.
namespace UnityEngine
{
	public static class Input
	{
		static Vector2 TapPoint { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

		public static int touchCount { get { return Host.Touching ? 1 : 0; } }

		/// <summary>
		/// The index is ignored and the touch always sits at screen centre; Unity gives each
		/// finger's real position.
		/// </summary>
		public static Touch GetTouch(int index)
		{
			Touch t = new Touch();
			t.m_Position = TapPoint;
			return t;
		}

		public static bool GetMouseButton(int button) { return button == 0 && Host.Touching; }
		public static Vector3 mousePosition { get { return TapPoint; } }

		public static bool GetKey(KeyCode key) { return key == KeyCode.Escape && Host.Frame == Host.s_BackFrame; }
		public static bool GetKeyDown(KeyCode key) { return GetKey(key); }

		public static void ResetInputAxes() { }
	}
}
