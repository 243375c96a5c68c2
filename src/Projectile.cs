/*
 * Makes the object a non-trigger physics body affected by gravity, and lets callers push it
 * through ApplyForce, which hands the force and mode straight to its Rigidbody.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class Projectile : MonoBehaviour
{
	Rigidbody myRigidbody;
	Collider myCollider;

	private void Awake()
	{
		myRigidbody = GetComponent<Rigidbody>();
		myCollider = GetComponent<Collider>();

		myRigidbody.isKinematic = false;
		myRigidbody.useGravity = true;
		myCollider.isTrigger = false;
	}

	public void ApplyForce(Vector3 force, ForceMode forceMode)
	{
		myRigidbody.AddForce(force, forceMode);
	}
}
