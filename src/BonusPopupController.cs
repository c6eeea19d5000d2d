/*
 * Shows a text popup where a target object sits relative to a GUI camera, then drifts it and hides
 * it. Callers set the label with SetText, then call PositionOnGUI, which places the object and
 * starts RiseUp; RiseUp moves the popup each frame and switches it off after lifespan seconds.
 */
using System.Collections;
using UnityEngine;

public class BonusPopupController : MonoBehaviour {
    public GameObject targetObject;
    public Camera guiCamera;
    public Vector3 targetObjectOffset = new Vector3(0, -20, 0);
    public bool resetX;
    public bool resetY;
    public bool resetZ;

    public float lifespan = 2;
    public Vector3 riseSpeed = new Vector3(0, -20, 0);

    public SpriteText textObject;

    public void SetText(string newText) {
        this.textObject.Text = newText;
    }

    public void PositionOnGUI() {
        // The target's position in the camera's local space is written as a world position, and
        // the lines below read it back as localPosition.
        transform.position = guiCamera.transform.InverseTransformPoint(targetObject.transform.position);
        float x = resetX ? 0 : transform.localPosition.x;
        float y = resetY ? 0 : transform.localPosition.y;
        float z = resetZ ? 0 : transform.localPosition.z;
        x += targetObjectOffset.x;
        y += targetObjectOffset.y;
        z += targetObjectOffset.z;
        transform.localPosition = new Vector3(x, y, z);

        textObject.animation.Play();
        StartCoroutine(RiseUp());
    }

    IEnumerator RiseUp() {
        float endTime = Time.time + lifespan;
        while(Time.time < endTime) {
            // With the defaults the popup moves 20 units down in y per second, about 40 units over
            // its 2 seconds.
            gameObject.transform.localPosition = gameObject.transform.localPosition + (riseSpeed * Time.deltaTime);
            yield return null;
        }
        gameObject.SetActive(false);
        yield return null;
    }
}
