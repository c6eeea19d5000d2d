using UnityEngine;


/// <summary>
/// Records the world rotation at Start. Restore snaps back to it, giving an unset (all-zero) rotation
/// if called before Start.
/// </summary>
public class RestoreRotation : MonoBehaviour 
{
	private Quaternion originalRotation;
	
	void Start()
	{
		originalRotation = transform.rotation;
	}
	
	public void Restore()
	{
		transform.rotation = originalRotation;
	}
}
