/*
 * On the first collision, removes this object's Rigidbody and then this sensor component.
 */
using UnityEngine;

public class ColSensorPE : MonoBehaviour 
{
	void OnCollisionEnter(Collision c)
	{ 
		if (transform.rigidbody != null)
		{
			Destroy(transform.rigidbody); 
			Destroy(this); 
		} 
	}
}
