/*
 * Each frame, places this object at offset plus worldCursor's Z alone, so X and Y stay at offset's
 * values.
 */
using UnityEngine;


public class MoveAlongZPlane : MonoBehaviour
{
	public Transform worldCursor;
	
	public Vector3 offset = new Vector3();
	
	private Transform myTransform;
	
	void Start()
	{
		myTransform = transform;
	}
	
	void Update()
	{	
		myTransform.position = offset + new Vector3(0f,0f,worldCursor.position.z);
	}
}
