/*
 * Per-vehicle settings: SetupFromPlayerCarStats turns the TopSpeed, Acceleration and Handling
 * ratings into driving values, and PropScaleFactor scales the shadow uniformly.
 */
using UnityEngine;

public class PlayerCarStats : MonoBehaviour {

	public PlayerBikeAnimator	bikeAnimator;

	public GameObject			menuPrefab;
	
	public int 					TopSpeed;
	public int 					Acceleration;
	public int 					Handling;
	public bool 				isHonda;
	public string				Name;
	public bool					AppKeyRequired = false;
	public Vector3 				CarSelectOffset = new Vector3(0.0f,0.0f,-2.0f);
	public bool					Purchased = false;
	public int					Price;
	public float				PropScaleFactor;
	public int					id = 0;
	
}
