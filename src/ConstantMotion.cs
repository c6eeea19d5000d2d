/*
 * Moves this object by motionPerSecond, scaled by frame time so the speed does not depend on frame
 * rate.
 */
using UnityEngine;

public class ConstantMotion : MonoBehaviour
{
	public Vector3 motionPerSecond;
	
	void Update()
	{
	transform.position += motionPerSecond * Time.deltaTime;
	}
}
