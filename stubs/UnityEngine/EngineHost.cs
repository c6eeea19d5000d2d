// Stand-in for the Unity engine's player loop and scene manager (UnityEngine), driven by the host and the tests:
// scenes built in code, prefabs and resources, the frame loop (Start, Update, coroutines, Invoke timers, built-in
// components, physics, LateUpdate, OnGUI, end-of-frame destroys, level loads) and the input and GUI feeds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string DataPath = Env("GAME_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "savedata");
		public static string WebAddress = Env("GAME_WEB");
		public static TextWriter Out = Console.Out;
		public static float FixedStep = 1f / 30f;
		public static string CurrentSceneName;
		public static bool QuitRequested;
		public static List<string> OpenedUrls = new List<string>();
		public static string ClickCaption;
		public static string TypedText;
		public static List<string> GuiLabels = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();          // creation order
		internal static List<KeyValuePair<string, Object>> resources = new List<KeyValuePair<string, Object>>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static List<Timer> invokes = new List<Timer>();
		internal static int defer, settling, pendingLoad = -1;
		internal static AsyncOperation pendingOp;

		class Timer { public MonoBehaviour owner; public string name; public double at; public bool off; }

		static string Env(string name) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? null : v; }

		// ---- host API ----

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// Now: destroys the scene's objects (not DontDestroyOnLoad ones nor prefabs), builds the scene, wakes it.
		public static void LoadScene(int index)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && go.InScene && !go.dontDestroy) DestroyNow(go);
			objects.RemoveAll(g => g.destroyed);
			CurrentSceneName = scenes[index].Key;
			Time.levelLoadAt = Time.now;
			Build(scenes[index].Value);
		}

		/// Runs build with callbacks held back, then wakes (Awake, OnEnable) every active scene object in creation order.
		public static void Build(Action build)
		{
			defer++;
			try { build(); }
			finally { defer--; }
			if (defer > 0) return;
			settling++;
			try { foreach (GameObject go in objects.ToArray()) RefreshOne(go); }
			finally { settling--; }
		}

		/// A prefab root: it and what is parented under it stay out of the scene (no callbacks, not found).
		public static GameObject Prefab(string name)
		{
			defer++;
			GameObject go;
			try { go = new GameObject(name); go.isPrefab = true; }
			finally { defer--; }
			return go;
		}

		/// Resources.Load(path) answers with asset; a GameObject registered here becomes a prefab (out of the scene).
		public static void RegisterResource(string path, Object asset)
		{
			resources.Add(new KeyValuePair<string, Object>(path, asset));
			GameObject go = asset as GameObject;
			if (go != null && !go.isPrefab) { go.isPrefab = true; RefreshTree(go); }
		}

		public static void Run(float seconds)
		{
			double end = Time.realNow + seconds - 1e-6;
			while (Time.realNow < end) Step(FixedStep);
		}

		public static void Step(float dt)
		{
			Time.frameCount++;
			Time.realNow += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.now += Time.deltaTime;

			while (startQueue.Count > 0)
			{
				MonoBehaviour[] batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour mb in batch)
					if (!mb.destroyed && !mb.started && mb._enabled && mb.onEnabled && mb.go.live) { mb.started = true; Call(mb, "Start", null); }
			}
			CallAll("Update");
			RunRoutines();
			RunInvokes();
			int n = objects.Count;
			for (int i = 0; i < n; i++)
			{
				GameObject go = objects[i];
				for (int j = 0; go.live && j < go.comps.Count; j++)
				{
					Component c = go.comps[j];
					if (c is MonoBehaviour || c.destroyed || (c is Behaviour b && !b._enabled)) continue;
					try { c.EngineUpdate(Time.deltaTime); } catch (Exception e) { Debug.LogException(e); }
				}
			}
			// Physics advances once a frame here, after Update, coroutines, Invoke timers and the
			// built-in components. Unity steps physics in its fixed-timestep loop before Update,
			// which can run zero or more times in one frame.
			try { Physics.InternalStep(); } catch (Exception e) { Debug.LogException(e); }
			CallAll("LateUpdate");
			GUI.InternalBeginFrame();
			// Every script's OnGUI runs once per frame here. Unity calls OnGUI several times a
			// frame, once for each GUI event such as layout and repaint.
			try { CallAll("OnGUI"); }
			finally { GUI.InternalEndFrame(); }
			RunDestroys();
			if (pendingLoad >= 0)
			{
				int index = pendingLoad;
				AsyncOperation op = pendingOp;
				pendingLoad = -1; pendingOp = null;
				LoadScene(index);
				if (op != null) op.done = true;
			}
			Input.pressed.Clear();
			objects.RemoveAll(g => g.destroyed);
		}

		/// Destroys everything (no callbacks) and clears scenes, resources, time, input and pending work.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true; go.live = false;
				foreach (Component c in go.comps) c.destroyed = true;
			}
			objects.Clear(); resources.Clear(); scenes.Clear(); routines.Clear(); doomed.Clear(); startQueue.Clear(); invokes.Clear();
			defer = settling = 0; pendingLoad = -1; pendingOp = null;
			Time.Reset();
			Input.pressed.Clear(); Input.axes.Clear(); Input.accel = new Vector3(0f, 0f, -1f);
			CurrentSceneName = null; QuitRequested = false; OpenedUrls.Clear();
			ClickCaption = null; TypedText = null; GuiLabels.Clear();
			PlayerPrefs.Forget();
		}

		public static void PressKey(KeyCode k) { Input.pressed.Add(k); }
		public static void SetAxis(string name, float v) { Input.axes[name] = v; }
		public static void SetAcceleration(Vector3 a) { Input.accel = a; }

		/// The app gains or loses focus: OnApplicationFocus(focused) then OnApplicationPause(!focused) to every script.
		public static void SetFocus(bool focused)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.live)
				{
					Send(go, "OnApplicationFocus", focused, true, SendMessageOptions.DontRequireReceiver);
					Send(go, "OnApplicationPause", !focused, true, SendMessageOptions.DontRequireReceiver);
				}
		}

		// ---- object life ----

		internal static bool Unsettled { get { return defer > 0 || settling > 0; } }

		internal static Component NewComponent(Type type)
		{
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("Can't add component of type " + type.Name);
			return (Component)Activator.CreateInstance(type, true);
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(root.transform, list);
			return list;
		}
		static void AddTree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children) AddTree(c, list);
		}

		internal static void RefreshTree(GameObject root)
		{
			if (defer > 0) return;
			settling++;
			try { foreach (GameObject go in Subtree(root)) RefreshOne(go); }
			finally { settling--; }
		}

		/// Brings one object's scripts in line with whether it is now active in the scene (Awake/OnEnable or OnDisable).
		internal static void RefreshOne(GameObject go)
		{
			if (defer > 0 || go.destroyed) return;
			bool should = go.activeInHierarchy && go.InScene;
			if (should != go.live) go.live = should;
			else if (!should) return;
			for (int i = 0; i < go.comps.Count && go.live == should && !go.destroyed; i++)
			{
				MonoBehaviour mb = go.comps[i] as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (should) Wake(mb); else Sleep(mb);
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
			if (mb.destroyed || !mb.go.live || !mb._enabled || mb.onEnabled) return;
			mb.onEnabled = true;
			Call(mb, "OnEnable", null);
			if (!mb.started) startQueue.Add(mb);
		}

		static void Sleep(MonoBehaviour mb)
		{
			StopRoutines(mb);
			if (!mb.onEnabled) return;
			mb.onEnabled = false;
			Call(mb, "OnDisable", null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.destroyed || mb.go == null || !mb.go.live || !mb.awoken) return;
			if (mb._enabled) Wake(mb);
			else if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null); }
		}

		/// Destroys now: OnDisable and OnDestroy, then the object (and its hierarchy) compares equal to null.
		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			GameObject go = o as GameObject;
			if (go != null)
			{
				List<GameObject> tree = Subtree(go);
				foreach (GameObject g in tree)
				{
					if (!g.live) continue;
					g.live = false;
					foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) Sleep(mb);
				}
				foreach (GameObject g in tree)
					foreach (Component c in g.comps.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) { mb.awoken = false; Call(mb, "OnDestroy", null); }
				Transform parent = go.transform.parent;
				if (parent != null) parent.children.RemoveAll(t => ReferenceEquals(t, go.transform));
				foreach (GameObject g in tree)
				{
					g.destroyed = true; g.live = false;
					foreach (Component c in g.comps) c.destroyed = true;
				}
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					if (mb.go.live) Sleep(mb);
					if (mb.awoken) Call(mb, "OnDestroy", null);
				}
				comp.go.comps.RemoveAll(c => ReferenceEquals(c, comp));
				comp.destroyed = true;
				return;
			}
			o.destroyed = true;
		}

		static void RunDestroys()
		{
			while (true)
			{
				KeyValuePair<Object, double>[] due = doomed.FindAll(d => d.Value <= Time.now + 1e-6).ToArray();
				if (due.Length == 0) return;
				doomed.RemoveAll(d => d.Value <= Time.now + 1e-6);
				foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
			}
		}

		// ---- script calls ----

		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// The script's instance methods of that name, public or private, most derived class first.
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (methods.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
			return methods[(type, name)] = list.ToArray();
		}

		/// The (most derived) method of that name taking no arguments, or one bool for the OnApplication ones.
		static MethodInfo Callback(Type type, string name)
		{
			int args = name.StartsWith("OnApplication") ? 1 : 0;
			foreach (MethodInfo m in Methods(type, name)) if (m.GetParameters().Length == args) return m;
			return null;
		}

		static void Call(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = Callback(mb.GetType(), name);
			if (m != null) Invoke(mb, m, args);
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				IEnumerator e = r as IEnumerator;
				if (e != null) StartRoutine(mb, e, null);
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		static void CallAll(string name)
		{
			int n = objects.Count;
			for (int i = 0; i < n; i++)
			{
				GameObject go = objects[i];
				for (int j = 0; go.live && j < go.comps.Count; j++)
				{
					MonoBehaviour mb = go.comps[j] as MonoBehaviour;
					if (mb != null && mb.started && mb._enabled && !mb.destroyed) Call(mb, name, null);
				}
			}
		}

		/// SendMessage: every script on an active object, public or private method of that name whose parameter fits.
		internal static bool Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool any = false;
			if (go != null && go.activeInHierarchy)
				foreach (Component c in go.comps.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					MethodInfo best = null;
					int rank = 0;
					foreach (MethodInfo m in Methods(mb.GetType(), name))
					{
						ParameterInfo[] ps = m.GetParameters();
						bool fits = ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value));
						int r = fits ? 3 : ps.Length == 0 ? 2 : ps.Length == 1 ? 1 : 0;
						if (r > rank) { rank = r; best = m; }
					}
					if (best == null) continue;
					any = true;
					if (best.GetParameters().Length == 1 && !hasValue)
						Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": calling function " + name + " with no parameters but the function requires 1.");
					else Invoke(mb, best, best.GetParameters().Length == 1 ? new[] { value } : null);
				}
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return any;
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) { Debug.LogError("Coroutine is null"); return null; }
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, methodName = name };
			co.stack.Push(routine);
			routines.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine StartRoutineByName(MonoBehaviour owner, string name, object value, bool hasValue)
		{
			foreach (MethodInfo m in Methods(owner.GetType(), name))
				{
					int n = m.GetParameters().Length;
					if (n > 1 || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
					IEnumerator e;
					try { e = (IEnumerator)m.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, n == 1 ? new[] { value } : null, null); }
					catch (Exception ex) { Debug.LogException(ex); return null; }
					return StartRoutine(owner, e, name);
				}
			Debug.LogError("Coroutine '" + name + "' couldn't be started!");
			return null;
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in routines) if (ReferenceEquals(c.owner, owner)) c.done = true;
		}

		/// Runs the routine until it yields something to wait for (a yielded IEnumerator runs nested) or ends.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y; co.waitFrame = Time.frameCount; co.waitStart = Time.now;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (Time.frameCount <= co.waitFrame) return false;
			object w = co.wait;
			if (w is WaitForSeconds s) return Time.now >= co.waitStart + s.seconds - 1e-5;
			if (w is Coroutine c) return c.done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void RunRoutines()
		{
			int n = routines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = routines[i];
				if (co.done) continue;
				MonoBehaviour o = co.owner;
				if (o.destroyed || !o.go.activeInHierarchy) { co.done = true; continue; }
				if (o.go.live && Ready(co)) Advance(co);
			}
			routines.RemoveAll(c => c.done);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
		{
			invokes.Add(new Timer { owner = owner, name = name, at = Time.now + delay });
		}

		static void RunInvokes()
		{
			List<Timer> due = invokes.FindAll(t => !t.off && t.at <= Time.now + 1e-6);
			due.Sort((a, b) => a.at.CompareTo(b.at));
			foreach (Timer t in due)
			{
				t.off = true;
				if (t.owner.destroyed) continue;
				MethodInfo m = Callback(t.owner.GetType(), t.name);
				if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
				else Invoke(t.owner, m, null);
			}
			invokes.RemoveAll(t => t.off);
		}
	}
}
