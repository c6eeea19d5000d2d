/*
 * Each frame, places this object at worldCursor's position plus offset, with any axis optionally
 * pinned to its lockedX, lockedY or lockedZ value. For example, with lockY set, lockedY 0, a zero
 * offset and the cursor at (3,5,7), the result is (3,0,7). Rotation is copied from the cursor only
 * when followRotation is set.
 */
using UnityEngine;


public class AxisFollow : MonoBehaviour
{
	public Transform worldCursor;
	
	public bool lockX = false;
	public float lockedX = 0.0f;
	
	public bool lockY = false;
	public float lockedY = 0.0f;
	
	public bool lockZ = false;
	public float lockedZ = 0.0f;
	
	public Vector3 offset = new Vector3();
	
	private Transform myTransform;
	
	
	public bool followRotation = false;
	
	void Start()
	{
		myTransform = transform;
	}
	
	/// <summary>
	/// LateUpdate runs after every Update of the frame, so this reads the position worldCursor
	/// reached in this frame.
	/// </summary>
	void LateUpdate()
	{
		//calculate relative vectorial offsets
		
		float xBase;
		if(lockX) { xBase = lockedX; } else { xBase = worldCursor.position.x; }
		
		float yBase;
		if(lockY) { yBase = lockedY; } else { yBase = worldCursor.position.y; }
		
		float zBase;
		if(lockZ) { zBase = lockedZ; } else { zBase = worldCursor.position.z; }
		
		//adjust final
		
		myTransform.position = offset + new Vector3(xBase,yBase,zBase);
		
		if(followRotation)
		{
			myTransform.rotation = worldCursor.rotation;
		}
		
	}
}
