// Stand-in for the Unity engine's Object (UnityEngine): names, destroyed-is-null comparisons, Destroy (end of frame),
// Instantiate (deep clone of a hierarchy with references remapped), DontDestroyOnLoad, FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		string _name = "";
		int id = ++nextId;
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && c.go != null ? c.go.name : _name; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else _name = value ?? ""; }
		}
		public int GetInstanceID() { return id; }
		/// <summary>
		/// Unity writes the namespace-qualified type name, as in "Cube (UnityEngine.GameObject)";
		/// this stub writes only the short type name.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
		public override int GetHashCode() { return id; }

		/// Takes effect at the end of the frame (after t seconds of scaled time when t > 0).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) EngineHost.doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }

		/// Keeps the object's whole hierarchy (from its root) through scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		/// Components of type (or GameObjects) on active scene objects, as an array of that type.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			List<GameObject> all = EngineHost.objects;
			for (int i = 0; i < all.Count; i++)
			{
				GameObject go = all[i];
				if (!go.InPlay) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.comps) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Array arr = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component oc ? oc.gameObject : null);
			if (src == null)
			{
				// Objects that are neither GameObjects nor components get a shallow memberwise
				// copy here, so reference fields such as a Material's property table stay shared
				// with the original; Unity's copy is independent.
				Object asset = (Object)original.MemberwiseClone();
				asset.id = ++nextId;
				asset._name = original._name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject copy;
			EngineHost.defer++;
			try
			{
				copy = CloneTree(src, null, map, sources);
				copy.name = src.name + "(Clone)";
				foreach (Component c in sources) CopyFields(c, (Component)map[c], map);
				Transform t = copy.transform;
				t.lp = placed ? position : src.transform.position;
				t.lr = placed ? rotation : src.transform.rotation;
			}
			finally { EngineHost.defer--; }
			EngineHost.RefreshTree(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(src.name);
			copy.layer = src.layer; copy.tag = src.tag; copy.activeSelfField = src.activeSelfField;
			Transform st = src.transform, ct = copy.transform;
			map[src] = copy; map[st] = ct;
			ct.lp = st.lp; ct.lr = st.lr; ct.ls = st.ls;
			if (parent != null) { ct.p = parent.transform; parent.transform.children.Add(ct); }
			foreach (Component c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = EngineHost.NewComponent(c.GetType());
				copy.Attach(n);
				if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
				map[c] = n; sources.Add(c);
			}
			foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, copy, map, sources);
			return copy;
		}

		// Scripts (MonoBehaviours) copy what the editor serializes: public and [SerializeField] fields of serializable
		// types. Built-in components copy all their fields.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			bool script = src is MonoBehaviour;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (script && !Serialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), script, map, 0));
				}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);
		}
		static bool SerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			// Any struct passes here and is then copied whole; Unity serializes only its built-in
			// structs and structs marked Serializable, so it leaves other struct fields uncopied
			// in a clone.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || UserSerializable(t);
		}
		static bool UserSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CopyValue(object v, bool script, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v is Delegate || v is Type) return v;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (v is Object uo) { object m; return map.TryGetValue(uo, out m) ? m : uo; }
			if (depth > 8) return script ? null : v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), script, map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, script, map, depth + 1));
				return nl;
			}
			if (script)
			{
				if (!UserSerializable(t)) return null;
				// This builds the value's runtime type; Unity serializes plain class fields by
				// their declared type, so a subclass instance comes back as the base class there.
				object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (Serialized(f)) f.SetValue(n, CopyValue(f.GetValue(v), true, map, depth + 1));
				return n;
			}
			// Built-in component state: dictionaries and the stand-ins' own helper objects are copied too (shared ones once).
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is IDictionary d && t.IsGenericType)
			{
				IDictionary nd = (IDictionary)Activator.CreateInstance(t);
				map[v] = nd;
				foreach (DictionaryEntry e in d) nd[e.Key] = CopyValue(e.Value, false, map, depth + 1);
				return nd;
			}
			if (t.Assembly != typeof(Object).Assembly) return v;
			object c = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = c;
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(c, CopyValue(f.GetValue(v), false, map, depth + 1));
			return c;
		}
	}
}
