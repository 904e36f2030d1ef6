/*
 * Debug panel drawn with Unity's immediate-mode GUILayout that fires FoxPlugin tracking calls. One
 * button sends a conversion, and three send LTV events using the conversion ID and ad ID typed
 * into two text fields; two of those first add sample parameters and overwrite the ad ID. Sizes
 * are built once in Start and reused on every OnGUI pass.
 */
using System;
using UnityEngine;

public class touchPanel : MonoBehaviour {
	GUILayoutOption buttonWidth;
	GUILayoutOption buttonHeight;
	int spaceHeight;
	String cvId = "207";
	String adId = "ad43721890";
	
	// Use this for initialization
	void Start () {
		buttonWidth = GUILayout.Width(300);
		buttonHeight = GUILayout.Height(60);
		spaceHeight = 10;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	void OnGUI(){
		GUILayout.BeginArea(new Rect(10,10,410,450));
		
		// sendConversion
		if (GUILayout.Button("sendConversion", buttonWidth, buttonHeight)) {
			Debug.Log("start sendConversion");
			FoxPlugin.sendConversion("http://www.yahoo.co.jp");
		}
		
		GUILayout.Space(spaceHeight);
		
		GUILayout.BeginHorizontal();
		// TextField returns the edited text each pass, and assigning it back keeps what the user
		// typed.
		cvId = GUILayout.TextField(cvId, GUILayout.Width(200), GUILayout.Height(30));
		adId = GUILayout.TextField(adId, GUILayout.Width(200), GUILayout.Height(30));
		GUILayout.EndHorizontal ();
		
		GUILayout.Space(spaceHeight);
		
		if (GUILayout.Button("sendLtv", buttonWidth, buttonHeight)) {
			Debug.Log("start sendLtv");
			// Int32.Parse throws a FormatException if the cvId field is not a valid integer.
			FoxPlugin.sendLtv(Int32.Parse(cvId), adId);
		}
		
		GUILayout.Space(spaceHeight);
		
		if (GUILayout.Button("sendLtv parm add", buttonWidth, buttonHeight)) {
			Debug.Log("start sendLtv parm add");
			// The parameter is added before sendLtv so it goes out with this call.
			FoxPlugin.addParameter("parmsample", "val4317289");
			// Overwriting adId changes the ad-ID field from the next pass on.
			adId = "436278194632718";
			FoxPlugin.sendLtv(Int32.Parse(cvId), adId);
		}
		
		GUILayout.Space(spaceHeight);
		
		if (GUILayout.Button("sendLtv parm add", buttonWidth, buttonHeight)) {
			Debug.Log("start sendLtv parm add two");
			FoxPlugin.addParameter("parmsample2", "valtu9rqhtugiqr");
			FoxPlugin.addParameter("parmsample3", "val437151");
			adId = "5734829";
			FoxPlugin.sendLtv(Int32.Parse(cvId), adId);
		}
		
		GUILayout.EndArea();
	}
}
