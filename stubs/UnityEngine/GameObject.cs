// Stand-in for the Unity engine's GameObject (UnityEngine): components, layer, tag, activation (SetActive sends
// OnEnable/OnDisable through the engine loop), Find among active scene objects, AddComponent honouring
// [RequireComponent], SendMessage/BroadcastMessage to every script (public or private method).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		Transform tr;
		internal bool activeSelfField = true, live, isPrefab, dontDestroy;
		/// <summary>
		/// A plain field in this stub, so any int is kept. Unity's layer property accepts only 0 to
		/// 31 and reports an error for other values.
		/// </summary>
		public int layer;
		/// <summary>
		/// A plain field here, so any string is stored. In Unity, setting a tag that is not defined
		/// in the tag manager throws.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			Attach(tr);
			EngineHost.objects.Add(this);
			EngineHost.RefreshOne(this);
		}

		internal void Attach(Component c) { c.go = this; comps.Add(c); }

		/// Not a prefab (nor under one).
		internal bool InScene
		{
			get
			{
				for (Transform t = tr; t != null; t = t.p) if (t.gameObject.isPrefab) return false;
				return true;
			}
		}

		/// Active in the scene (also while a scene is still waking, before every object's callbacks have run).
		internal bool InPlay { get { return live || (EngineHost.Unsettled && !destroyed && activeInHierarchy && InScene); } }

		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; t != null; t = t.p) if (!t.gameObject.activeSelfField) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			activeSelfField = value;
			EngineHost.RefreshTree(this);
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] path = name.Trim('/').Split('/');
			List<GameObject> all = EngineHost.objects;
			for (int i = 0; i < all.Count; i++)
			{
				GameObject go = all[i];
				if (go.name != path[path.Length - 1] || !go.InPlay) continue;
				Transform t = go.tr;
				int k = path.Length - 2;
				for (; k >= 0; k--) { t = t.p; if (t == null || t.gameObject.name != path[k]) break; }
				if (k < 0 && (!name.StartsWith("/") || t.p == null)) return go;
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		/// Depth first from this object; objects not active in the hierarchy are skipped unless includeInactive.
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return (Component[])Collect(type, type, EngineHost.Subtree(this), !includeInactive); }

		static Array Collect(Type type, Type element, List<GameObject> objs, bool activeOnly)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject g in objs)
			{
				if (activeOnly && !g.activeInHierarchy) continue;
				foreach (Component c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			if (!typeof(Component).IsAssignableFrom(element) && !element.IsInterface) element = typeof(Component);
			Array arr = Array.CreateInstance(element, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return arr;
		}

		/// Adds the [RequireComponent] types first (when missing); the script wakes at once on an active scene object.
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return tr;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && !rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = EngineHost.NewComponent(type);
			Attach(c);
			EngineHost.RefreshOne(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public void SendMessage(string methodName) { EngineHost.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { EngineHost.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineHost.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineHost.Send(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in EngineHost.Subtree(this))
				if (g.activeInHierarchy) any |= EngineHost.Send(g, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// The Unity 4 shortcuts.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
