// Stand-in for the Unity engine's MonoBehaviour (UnityEngine): the base of scripts; the loop calls their Awake, OnEnable,
// Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy (public or private). Coroutines (by IEnumerator, or by method
// name with one argument), StopCoroutine(name), StopAllCoroutines, Invoke / InvokeRepeating / CancelInvoke.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		public bool useGUILayout = true;

		/// Runs the routine to its first yield now; it goes on after Update each frame while the object stays active.
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return EngineHost.StartRoutineByName(this, methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return EngineHost.StartRoutineByName(this, methodName, value, true); }

		/// Stops the routines that were started by this name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.routines) if (ReferenceEquals(c.owner, this) && c.methodName == methodName) c.done = true;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in EngineHost.routines) if (ReferenceEquals(c.owner, this) && c.stack.Contains(routine)) c.done = true;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() { EngineHost.StopRoutines(this); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
