/*
 * Checks whether entering colliders are on collideLayer, but takes no action on a match.
 */
using UnityEngine;

public class HonkOnEnter : MonoBehaviour
{
	public int collideLayer = 8;
	
	void OnTriggerEnter( Collider other)
	{
		
		if(other.gameObject.layer == collideLayer)
		{
			
		}
	}
}
