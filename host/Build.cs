using UnityEngine;

/// <summary>
/// Small helpers the scene builders use to stand in for the editor: named objects, components, boxes.
/// </summary>
public static class B
{
	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static T Obj<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
	{
		return Obj(name, parent, position).AddComponent<T>();
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}
}
