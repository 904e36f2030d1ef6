/*
 * A singleton whose per-frame Update is empty, so it does no work each frame.
 */
using UnityEngine;

public class LoadingSender : Singleton<LoadingSender>{

	//=--------------------------------------------------------------
	//=--------------------------------------------------------------
	//=--------------------------------------------------------------
	public void Update(){

	}

}
