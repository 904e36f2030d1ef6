/*
 * Instantiates a prefab under this object on Awake, then removes this loader component on the
 * first Update.
 */
using UnityEngine;

public class PrefabLoader : MonoBehaviour
{
	public GameObject LoadPrefab;

	public void Awake()
	{
		if (LoadPrefab != null)
		{
			GameObject gameObject = Object.Instantiate(LoadPrefab) as GameObject;
			// Saved before reparenting and restored after, because assigning parent keeps world
			// values.
			Vector3 localPosition = gameObject.transform.localPosition;
			Vector3 localScale = gameObject.transform.localScale;
			gameObject.transform.parent = base.gameObject.transform;
			gameObject.transform.localPosition = localPosition;
			gameObject.transform.localScale = localScale;
			UnityUtil.SetObjectLayer(gameObject, base.gameObject.layer);
		}
	}

	public void Update()
	{
		Object.DestroyImmediate(this);
	}
}
