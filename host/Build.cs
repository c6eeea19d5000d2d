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

	/// <summary>
	/// An EZGUI button whose editor-set method is sent to the script when it is tapped.
	/// </summary>
	public static UIButton Button(string name, Transform parent, string text, MonoBehaviour script, string method)
	{
		UIButton button = Obj<UIButton>(name, parent);
		if (text.Length > 0) button.Text = text;
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		return button;
	}

	/// <summary>
	/// Adds a clip (with at most one event) to the object's Animation; the first clip is its default.
	/// </summary>
	public static Animation Anim(GameObject go, string clipName, float length, string eventName = null, float eventTime = 0f)
	{
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip(clipName, length);
		if (eventName != null) clip.AddEvent(new AnimationEvent { functionName = eventName, time = eventTime });
		animation.AddClip(clip, clipName);
		if (animation.clip == null) animation.clip = clip;
		animation.playAutomatically = false;
		return animation;
	}
}
