/*
 * Public methods that show, hide or destroy this component's own game object; the All variants act
 * on that same single object.
 */
using UnityEngine;

public class CommonMessageReceivers : MonoBehaviour {
	public void Activate() {
		gameObject.SetActive(true);
	}
	public void Deactivate() {
		gameObject.SetActive(false);
	}
	public void ActivateAll() {
		gameObject.SetActive(true);
	}
	public void DeactivateAll() {
		gameObject.SetActive(false);
	}
	public void Destroy() {
		Destroy(gameObject);
	}
}
