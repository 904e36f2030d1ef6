using UnityEngine;

public class MainMenuSeqNGUITestList : MainMenuSeq
{
 	public MainMenuSeqNGUITestList ()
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
		// While PageSwitchUpdate returns false this frame does nothing more; any per-frame screen
		// logic added below must stay after this check.
		if (!PageSwitchUpdate())
		{
			return;
		}
	}
}
