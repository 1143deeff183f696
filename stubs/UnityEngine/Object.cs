// Stand-in for the Unity engine's Object: names, copies, destruction and the null test of destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// This is plain reference equality, so a destroyed object's Equals(null) gives false here,
		/// while Unity's Equals compares the way == does and gives true.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			Transform t = original is Component c ? c.transform : ((GameObject)original).transform;
			return Instantiate(original, t.localPosition, t.localRotation);
		}

		// A GameObject gives its copy; a component gives the matching component of the copy.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.suspend++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = position;
				copy.transform.localRotation = rotation;
				foreach (var pair in map)
					if (pair.Value is Component comp && !(comp is Transform))
						Remap(comp, map);
			}
			finally { Engine.suspend--; }
			Engine.Wake(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localRotation = source.transform.localRotation;
			if (parent != null) go.transform.parent = parent;
			foreach (Component comp in source.components)
			{
				if (comp is Transform) continue;
				Component clone = comp.CloneFor(go);
				map[comp] = clone;
			}
			foreach (Transform child in source.transform.children.ToArray())
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void Remap(Component comp, Dictionary<object, object> map)
		{
			for (Type t = comp.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(comp);
					if (v == null) continue;
					if (v is Object o && map.TryGetValue(o, out object mapped)) f.SetValue(comp, mapped);
					else if (v is Array a && !(v is string))
					{
						Array b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (b.GetValue(i) is Object e && map.TryGetValue(e, out object m)) b.SetValue(m, i);
						f.SetValue(comp, b);
					}
					else if (v is IList list && v.GetType().IsGenericType)
					{
						var copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list)
							copy.Add(e is Object eo && map.TryGetValue(eo, out object m) ? m : e);
						f.SetValue(comp, copy);
					}
				}
			}
		}

		public static void Destroy(Object o) { Engine.Destroy(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component c ? c.gameObject : (GameObject)o;
			Engine.Keep(go);
		}

		/// <summary>
		/// Only the name is given here, while Unity also appends the object's type in parentheses.
		/// </summary>
		public override string ToString() { return name; }
	}
}
