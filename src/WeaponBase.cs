using UnityEngine;

public class WeaponBase : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
}
