using UnityEngine;

public class InjusticeManager : Singleton<InjusticeManager> {
	// Use this for initialization
	public InjusticeManager () {
	}
	
	/// <summary>
	/// Start only defers to the base; Update does nothing each frame.
	/// </summary>
	protected override void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
}
