// Stand-in for the Unity engine's MonoBehaviour (UnityEngine): the base of scripts; the loop calls their Awake, OnEnable,
// Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy (public or private). Coroutines (by IEnumerator, or by method
// name with one argument), StopCoroutine(name), StopAllCoroutines, Invoke.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		/// Runs the routine to its first yield now; it goes on after Update each frame while the object stays active.
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return EngineHost.StartRoutineByName(this, methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return EngineHost.StartRoutineByName(this, methodName, value, true); }

		/// Stops the routines that were started by this name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.routines) if (ReferenceEquals(c.owner, this) && c.methodName == methodName) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost.routines) if (ReferenceEquals(c.owner, this)) c.done = true;
		}

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }
	}
}
