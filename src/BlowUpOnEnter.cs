/*
 * When a collider on collideLayer enters this trigger, calls BlowUp on the assigned TrafficCar.
 */
using UnityEngine;

public class BlowUpOnEnter : MonoBehaviour
{
	public TrafficCar theCar;
	
	public int collideLayer = 11;
	
	void OnTriggerEnter( Collider other)
	{
		
		if(other.gameObject.layer == collideLayer)
		{
			theCar.BlowUp();
		}
	}
}
