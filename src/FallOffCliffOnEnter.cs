/*
 * When a collider on collideLayer enters this trigger, ends the run quietly by calling DieSoftly
 * on that object's PlayerCarControllerC.
 */
using UnityEngine;

public class FallOffCliffOnEnter : MonoBehaviour
{
	public int collideLayer = 8;
	
	void OnTriggerEnter( Collider other)
	{
		
		if(other.gameObject.layer == collideLayer)
		{
			PlayerCarControllerC player = other.gameObject.GetComponent<PlayerCarControllerC>();
			// Objects on the layer that lack the controller are ignored.
			if(player != null)
			{
				player.DieSoftly();
			}
		}
	}
}
