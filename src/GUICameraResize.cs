/*
 * Sets the camera's orthographic size from the screen aspect, blending from the 3:2 size to the
 * 4:3 size.
 */
using UnityEngine;

public class GUICameraResize : MonoBehaviour {
    Camera cam;
    public float iPhoneAspectSize = 50;
    public float iPadAspectSize = 56;
	// Use this for initialization
	void Start () {
        cam = gameObject.GetComponent<Camera>();
        float iPadAspectRatio = 4.0f/3.0f;
        float iPhoneAspectRatio = 3.0f/2.0f;
        float currentAspect = (float)Screen.width / (float)Screen.height;

        // A 16:9 screen gives a negative value, which is clamped to 0 for size 50. A 4:3 screen
        // gives 1 for size 56. Narrower screens go past 1 and grow beyond 56.
        float camSizePercent = (currentAspect - iPhoneAspectRatio) / (iPadAspectRatio - iPhoneAspectRatio);
        if (camSizePercent < 0) {
            camSizePercent = 0;
        }
        cam.orthographicSize = ((iPadAspectSize - iPhoneAspectSize) * camSizePercent)+iPhoneAspectSize;
	}
}
