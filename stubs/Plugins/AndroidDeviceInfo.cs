// Stands in for the Android device-info component: its key store is the device-info plugin's.
using UnityEngine;

public class AndroidDeviceInfo : MonoBehaviour
{
	public void SetKeyChain(string key, string value)
	{
		DeviceInfoUtility.SetKeyChain(key, value);
	}

	public string GetKeyChain(string key)
	{
		return DeviceInfoUtility.GetKeyChain(key);
	}

	public void DeleteKeyChain(string key)
	{
		DeviceInfoUtility.DeleteKeyChain(key);
	}
}
