/*
 * Each frame, places this object at worldCursor's X and Z with its height fixed at lockedY,
 * ignoring the cursor's rotation.
 */
using UnityEngine;


public class ShadowFollow : MonoBehaviour
{
	public Transform worldCursor;
	
	public float lockedY = 0.0f;
	
	private Transform myTransform;
	
	void Start()
	{
		myTransform = transform;
	}
	
	void Update()
	{	
		myTransform.position = new Vector3(worldCursor.position.x,lockedY,worldCursor.position.z);
	}
}
