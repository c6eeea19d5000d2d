// Stand-in for the Unity engine's Animator (UnityEngine): parameters by name or hash and a small state
// machine given by the host (HostAddState): the first state is the default; a state tied to a bool
// parameter is entered from the default while that bool is true and goes back after its length.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int nameHash;
		public float normalizedTime;
	}

	public class Animator : Behaviour
	{
		class State { public int hash; public float length; public int boolHash; public bool timed; }

		List<State> states = new List<State>();
		Dictionary<int, bool> bools = new Dictionary<int, bool>();
		Dictionary<int, float> floats = new Dictionary<int, float>();
		int current;
		float time;
		public float speed = 1f;

		public static int StringToHash(string name) { return (int)Crc32.Compute(Encoding.UTF8.GetBytes(name)); }

		/// Host data. name as the scripts hash it (e.g. "Base.DriveLoop"); length in seconds; with a
		/// boolParameter the state is entered from the default while that bool is true, and after its
		/// length the machine goes back to the default state (the first one added).
		public void HostAddState(string name, float length, string boolParameter = null)
		{
			states.Add(new State { hash = StringToHash(name), length = length,
				timed = boolParameter != null, boolHash = boolParameter != null ? StringToHash(boolParameter) : 0 });
		}

		public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }
		public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { floats[id] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (states.Count == 0) return new AnimatorStateInfo { normalizedTime = time };
			State s = states[current];
			float len = s.length > 0f ? s.length : 1f;
			return new AnimatorStateInfo { nameHash = s.hash, normalizedTime = time / len };
		}

		internal override void EngineUpdate(float dt)
		{
			time += dt * speed;
			if (states.Count == 0) return;
			if (current == 0)
			{
				for (int i = 1; i < states.Count; i++)
					if (states[i].timed && GetBool(states[i].boolHash)) { current = i; time = 0f; return; }
			}
			else if (time >= states[current].length) { current = 0; time = 0f; }
		}
	}
}
