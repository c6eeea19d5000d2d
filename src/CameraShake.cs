/*
 * Jitters the object's local position around the spot it held at Start for a set time, then puts
 * it back.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour {

    private Vector3 returnPosition;

	// Use this for initialization
	void Start () {
        returnPosition = transform.localPosition;
	}
	
    public void Shake(float shakeP, float shakeTime) {
        StartCoroutine(ShakeThread(shakeP, shakeTime));
    }

    IEnumerator ShakeThread(float shakeP, float shakeTime) {
        float startTime = Time.time;
        while (Time.time < (startTime + shakeTime)) {
            // shakeP is the radius: each frame picks a fresh random offset up to that distance.
            transform.localPosition = returnPosition + Random.insideUnitSphere * shakeP;
            yield return null;
        }
        transform.localPosition = returnPosition;
    }
}
