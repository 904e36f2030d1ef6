/*
 * Declares Unity callbacks for lifecycle, triggers, collisions, visibility, rendering and gizmos,
 * all with empty bodies, so the component keeps no state and does nothing when they are called.
 */
using UnityEngine;

public class Template : MonoBehaviour
{
	void Awake()
	{
	}
	void Start()
	{
	}
	void Update()
	{
	}
	void LastUpdate()
	{
	}
	void FixedUpdate()
	{
	}
	void OnTriggerEnter(Collider cCollider)
	{
	}
	void OnTriggerExit(Collider cCollider)
	{
	}
	void OnTriggerStay(Collider cCollider)
	{
	}
	void OnCollisionEnter(Collision cCollision)
	{
	}
	void OnCollisionExit(Collision cCollision)
	{
	}
	void OnCollisionStay(Collision cCollision)
	{
	}
	void OnBecameVisible()
	{
	}
	void OnBecameInvisible()
	{
	}
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}
	void OnDestroy()
	{
	}
	void OnWillRenderObject()
	{
	}
	void OnDrawGizmos()
	{
	}
}
