/*
 * Counts a physics target as down when it touches the ground during play, and declares the game
 * won once no object tagged Target remains. The grounded target first drops its own tag so the
 * search leaves it out, then freezes by disabling its collider and making its body kinematic.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class Target : MonoBehaviour
{
	Collider myCollider;
	[HideInInspector]
	public Rigidbody myRigidbody;

	public bool cayo;

	private void Awake()
	{
		myRigidbody = GetComponent<Rigidbody>();
		myCollider = GetComponent<Collider>();

		cayo = false;

		myRigidbody.isKinematic = false;
		myRigidbody.useGravity = true;
		myCollider.isTrigger = false;
	}

	private void OnCollisionEnter(Collision other)
	{
		if (GameplayManager.singleton.gameOver == false)
		{
			if (string.Equals(other.transform.tag, GameSettings.GROUND_TAG))
			{
				gameObject.tag = "null";

				if (!GameObject.FindGameObjectWithTag("Target"))
				{
					GameplayManager.singleton.GameWon();
				}

				myCollider.enabled = false;
				myRigidbody.isKinematic = true;
			}
		}
	}

	private void OnDestroy()
	{
		DestroyObject(gameObject);
	}
}
