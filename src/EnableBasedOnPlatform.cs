/*
 * On Start, sets its GameObject active exactly when EnableOnAndroid is true.
 */
using UnityEngine;

public class EnableBasedOnPlatform : MonoBehaviour
{
	public bool EnableOnIPhone = false;
	public bool EnableOnAndroid = false;
	public bool EnableOnMac = false;
	public bool EnableOnEditor = false;
	
	// Use this for initialization
	void Start ()
	{
		if(EnableOnAndroid)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}	

	void Update ()
	{
	
	}
}
