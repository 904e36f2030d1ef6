/*
 * Debug panel of GUILayout buttons, each firing one FoxPlugin analytics call with fixed sample
 * arguments: session start and end, plain events, purchase events and user info. Each A and B pair
 * differs only in whether the optional arguments are null or filled.
 */
using UnityEngine;

public class touchPanelAnalytics : MonoBehaviour {
	GUILayoutOption buttonWidth;
	GUILayoutOption buttonHeight;
	
	// Use this for initialization
	void Start () {
		buttonWidth = GUILayout.Width(300);
		buttonHeight = GUILayout.Height(60);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	void OnGUI(){
		// The buttons stack with no spacing inside a 410 by 600 area set 10 pixels from the
		// top-left corner.
		GUILayout.BeginArea(new Rect(10,10,410,600));
		
		if (GUILayout.Button("sendStartSession", buttonWidth, buttonHeight)) {
			Debug.Log("start sendStartSession");
			FoxPlugin.sendStartSession();
		}
		
		if (GUILayout.Button("sendEndSession", buttonWidth, buttonHeight)) {
			Debug.Log("start sendEndSession");
			FoxPlugin.sendEndSession();
		}
		
		if (GUILayout.Button("sendEventA", buttonWidth, buttonHeight)) {
			Debug.Log("start sendEventA");
			FoxPlugin.sendEvent("eventName", null, null, 99);
		}
		
		if (GUILayout.Button("sendEventB", buttonWidth, buttonHeight)) {
			Debug.Log("start sendEventB");
			FoxPlugin.sendEvent("eventName", "action", "label", 99);
		}
		
		if (GUILayout.Button("sendEventPurchaseA", buttonWidth, buttonHeight)) {
			Debug.Log("start sendEventPurchaseA");
			// Same purchase as B, but action, label and the final currency argument are passed as
			// null.
			FoxPlugin.sendEventPurchase("eventName", null, null, "orderId", "sku", "itemName", 1.99, 1, null);
		}
		
		if (GUILayout.Button("sendEventPurchaseB", buttonWidth, buttonHeight)) {
			Debug.Log("start sendEventPurchaseB");
			FoxPlugin.sendEventPurchase("eventName", "action", "label", "orderId", "sku", "itemName", 1.99, 1, "JPY");
		}
		
		if (GUILayout.Button("sendUserInfoA", buttonWidth, buttonHeight)) {
			Debug.Log("start sendUserInfoA");
			// Only the user ID is set; all five attributes are null, unlike B.
			FoxPlugin.sendUserInfo("userId", null, null, null, null, null);
		}
		
		if (GUILayout.Button("sendUserInfoB", buttonWidth, buttonHeight)) {
			Debug.Log("start sendUserInfoB");
			FoxPlugin.sendUserInfo("userId", "userAttr1", "userAttr2", "userAttr3", "userAttr4", "userAttr5");
		}
		
		GUILayout.EndArea();
	}
}
