// Stand-in for the Unity engine's Component and Behaviour (UnityEngine): the owning GameObject, component lookups,
// SendMessage, the Unity 4 shortcut properties (renderer, animation, rigidbody, audio, guiTexture) and Behaviour.enabled
// (OnEnable/OnDisable for scripts).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }

		/// Called once a frame by the loop for enabled built-in components of active scene objects (scaled time).
		internal virtual void EngineUpdate(float dt) { }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public AudioSource audio { get { return go.audio; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled != value) { _enabled = value; EngineHost.EnabledChanged(this); } }
		}
	}
}
