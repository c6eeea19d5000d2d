using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of objects laid out in the editor: its instances are its child objects, gathered each time
/// the pool is enabled. Instantiate hands out an inactive instance (else the one handed out longest
/// ago), placed and activated.
/// </summary>
public class EditedObjectPool : MonoBehaviour {
	public List<GameObject> instances = new List<GameObject>();
	
	// The instances in the order they were last handed out, longest ago first.
	private List<GameObject> useOrder = new List<GameObject>();
	
	void OnEnable() {
		instances = new List<GameObject>();
		foreach (Transform child in transform) {
			instances.Add(child.gameObject);
		}
		useOrder = new List<GameObject>(instances);
	}
	
	public void DisableAll() {
		foreach (GameObject instance in instances) {
			if (instance) instance.SetActive(false);
		}
	}
	
	public GameObject Instantiate() {
		return Activate(Next());
	}
	
	public GameObject Instantiate(Vector3 position) {
		GameObject instance = Next();
		instance.transform.position = position;
		return Activate(instance);
	}
	
	public GameObject Instantiate(Vector3 position, Quaternion rotation) {
		GameObject instance = Next();
		instance.transform.position = position;
		instance.transform.rotation = rotation;
		return Activate(instance);
	}
	
	public GameObject Instantiate(Vector3 position, Vector3 scale) {
		GameObject instance = Next();
		instance.transform.position = position;
		instance.transform.localScale = scale;
		return Activate(instance);
	}
	
	// An instance still in use is switched off first, so it starts over when it is activated.
	private GameObject Next() {
		useOrder.RemoveAll(instance => instance == null);
		GameObject chosen = useOrder.Find(instance => !instance.activeSelf);
		if (chosen == null) {
			chosen = useOrder[0];
			chosen.SetActive(false);
		}
		useOrder.Remove(chosen);
		useOrder.Add(chosen);
		return chosen;
	}
	
	private GameObject Activate(GameObject instance) {
		instance.SetActive(true);
		return instance;
	}
}
