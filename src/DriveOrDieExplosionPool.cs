/*
 * At Start, publishes this object's EditedObjectPool as the shared DriveOrDie.explosionPool.
 */
using UnityEngine;

public class DriveOrDieExplosionPool : MonoBehaviour
{
	void Start()
	{
		DriveOrDie.explosionPool = gameObject.GetComponent<EditedObjectPool>();
	}
}
