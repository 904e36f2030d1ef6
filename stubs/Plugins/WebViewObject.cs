// Stands in for the web view plugin (a native browser view over the game): no browser; it logs the URL it is asked to show.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	private Action<string> m_Callback = null;
	private string m_URL = null;
	private bool m_Visible = false;

	public void Init(Action<string> cb = null)
	{
		m_Callback = cb;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetBounce()
	{
	}

	public void ClearCache()
	{
	}

	public void LoadURL(string url)
	{
		m_URL = url;
		Debug.Log("WebView LoadURL: " + url);
	}

	public void SetVisibility(bool visible)
	{
		if (visible && !m_Visible)
		{
			Debug.Log("WebView shown: " + m_URL);
		}
		m_Visible = visible;
	}
}
