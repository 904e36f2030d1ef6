using UnityEngine;

public class MainMenuSeqNGUITestScrollBar : MainMenuSeq
{
 	public MainMenuSeqNGUITestScrollBar ()
	{
	} 
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	}
	// Update is called once per frame
	public void Update ()
	{
		// Returns early while PageSwitchUpdate reports false, so later per-frame work would only
		// run once it reports true.
		if (!PageSwitchUpdate())
		{
			return;
		}
	}
}
