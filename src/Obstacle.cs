/*
 * Sets up a physics obstacle according to its type and, for explosive obstacles, blows it up on
 * impact. Awake makes NORMAL obstacles static, with a kinematic body and no gravity, and every
 * other type a body driven by gravity, with an optional mass override. An explosive obstacle hit
 * by a projectile, or by another obstacle when that is enabled, pushes nearby bodies outward,
 * spawns an optional particle, plays the explosion sound and by default deactivates itself.
 * OnDrawGizmos shows the blast radius in the editor.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class Obstacle : MonoBehaviour
{
	Rigidbody myRigidbody;
	Collider myCollider;

	public ObstacleType obstacleType = ObstacleType.NORMAL;

	/// <summary>
	/// Read only by EXPLOSIVE obstacles; when false, contacts from objects tagged as obstacles are
	/// ignored.
	/// </summary>
	public bool enableCollisionWithOtherObstacles = false;

	public Transform explosionParticlePrefab;

	public bool setObstacleMassInInspector = false;

	public float explosionForce = 300f;
	public float explosionRadius = 3f;
	public bool enableExplosionParticle = true;
	/// <summary>
	/// Passed negated to SetActive, so true hides the obstacle after it explodes and false leaves
	/// it in the scene.
	/// </summary>
	public bool disableObjectAfterCollision = true;

	public float setMass = 1f;

	private void Awake()
	{
		myRigidbody = GetComponent<Rigidbody>();
		myCollider = GetComponent<Collider>();

		if (obstacleType == ObstacleType.NORMAL)
		{
			myRigidbody.isKinematic = true;
			myRigidbody.useGravity = false;
			myCollider.isTrigger = false;
		}
		else
		{
			myRigidbody.isKinematic = false;
			myRigidbody.useGravity = true;
			myCollider.isTrigger = false;
		}

		// Without this flag, the Rigidbody keeps the mass set on the component.
		if (setObstacleMassInInspector == true)
		{
			myRigidbody.mass = setMass;
		}
	}

	/// <summary>
	/// Pushes every Rigidbody within explosionRadius, including this obstacle's own, with
	/// explosionForce; AddExplosionForce weakens it with distance.
	/// </summary>
	void ApplyExplosionForce()
	{
		Collider[] colliders = Physics.OverlapSphere(this.transform.position, explosionRadius);
		foreach (var hit in colliders)
		{
			Rigidbody rb = hit.GetComponent<Rigidbody>();

			if (rb != null)
			{
				rb.AddExplosionForce(explosionForce, transform.position, explosionRadius);
			}
		}
	}

	void ExplodeObstacle()
	{
        if (enableExplosionParticle == true)
        {
            if (explosionParticlePrefab != null)
            {
                Instantiate(explosionParticlePrefab, transform.position, Quaternion.identity);
            }
            else
            {
                Debug.LogWarning("You have tried to instantiate a explosion particle but it is null.");
            }
        }

        if (SoundManager.singleton != null)
        {
            SoundManager.singleton.PlaySoundFX(SoundManager.singleton.explosionSound);
        }
        else
        {
            Debug.LogWarning("You have tried to play a sound but the SoundManager doesn't exist.");
        }

		gameObject.SetActive(!disableObjectAfterCollision);
    }

	private void OnCollisionEnter(Collision collision)
	{
		if (obstacleType == ObstacleType.EXPLOSIVE)
		{
			// Contacts from any other tag never set off the explosion.
			if (string.Equals(collision.transform.tag, GameSettings.PROJECTILE_TAG) ||
			    string.Equals(collision.transform.tag, GameSettings.OBSTACLE_TAG))
			{
				if (enableCollisionWithOtherObstacles == false)
				{
					if (string.Equals(collision.transform.tag,GameSettings.OBSTACLE_TAG))
					{
						return;
					}
				}

				ApplyExplosionForce();
				ExplodeObstacle();
			}
		}
	}

	private void OnDrawGizmos()
	{
		if (obstacleType == ObstacleType.EXPLOSIVE)
		{
			Gizmos.color = new Color(1f, 0.1f, 0.1f, 0.4f);
			Gizmos.DrawWireSphere(transform.position, explosionRadius);
		}
	}
}
