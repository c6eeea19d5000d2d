using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; attaching it adds no startup or per-frame work.
/// </summary>
public class WeaponBase : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
}
