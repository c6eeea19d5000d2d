// Stand-in for the Unity engine's Transform (UnityEngine): local position/rotation/scale under a parent, world values
// computed through the parent chain; setting parent keeps the world position; Translate (local space by default),
// Rotate, LookAt, point/direction conversions, children (enumerable).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform p;
		internal List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return p == null ? lp : p.TransformPoint(lp); }
			set { lp = p == null ? value : p.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return p == null ? lr : p.rotation * lr; }
			set { lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 r = lp + lr * Vector3.Scale(ls, v);
			return p == null ? r : p.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 q = Quaternion.Inverse(lr) * ((p == null ? v : p.InverseTransformPoint(v)) - lp);
			return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion e = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) lr = lr * e; else rotation = e * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public Transform parent { get { return p; } set { SetParent(value, true); } }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, p)) return;
			for (Transform t = newParent; t != null; t = t.p)
				if (t == this) { Debug.LogError("Can't make " + name + " a child of its own descendant"); return; }
			Vector3 wp = position, scale = lossyScale;
			Quaternion wr = rotation;
			if (p != null) p.children.Remove(this);
			p = newParent;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineHost.RefreshTree(gameObject);
		}

		public Transform root { get { Transform t = this; while (t.p != null) t = t.p; return t; } }
		/// <summary>
		/// The loop walks a copy of the child list taken when it starts, so children added or moved
		/// away during it don't change it; Unity's enumerator reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
