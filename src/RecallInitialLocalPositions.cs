/*
 * On enable, if saved is set, puts each direct child back to its stored local position and
 * rotation and stops any rigidbody motion.
 */
using UnityEngine;

public class RecallInitialLocalPositions : MonoBehaviour
{
	public Vector3[] positions;
	public Quaternion[] rotations;
	
	public bool saved = false;
	
	void OnEnable()
	{
		if(saved)
		{
			int i = 0;
			// Children are matched to array entries by order, so both arrays need at least as many
			// entries as there are children.
			foreach(Transform child in transform)
			{
				child.localPosition = positions[i];
				child.localRotation = rotations[i];
				if(child.rigidbody != null) {
					child.rigidbody.velocity = new Vector3(0.0f,0.0f,0.0f);
					child.rigidbody.angularVelocity = new Vector3(0.0f,0.0f,0.0f);
				}
				i++;
			}
		}
	}
}
