/*
 * Serializable record holding an event id, a product id and a purchase state.
 */
using UnityEngine;
using System;

[Serializable]
public class EventProductPurchace{
	public uint event_id = 0;
	public string id = null;
	public EVENT_PRODUCT_PURCHACE_STATE state = 0;
}
