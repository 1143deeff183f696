// Stand-in for the Unity engine's GameObject: components, activation, tags, layers and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool prefab;
		internal bool kept;
		/// <summary>
		/// Any string is kept here, while Unity throws when a tag not defined in the project is
		/// set.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity rejects a layer outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// This is a writable field here, while Unity's transform is a read-only property.
		/// </summary>
		public Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool active
		{
			get { return activeSelf; }
			set { activeSelf = value; Engine.Wake(this); }
		}

		public void SetActiveRecursively(bool state)
		{
			SetFlag(this, state);
			Engine.Wake(this);
		}

		static void SetFlag(GameObject go, bool state)
		{
			go.activeSelf = state;
			foreach (Transform child in go.transform.children)
				SetFlag(child.gameObject, state);
		}

		// False for a prefab, which stands outside the scene.
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelf || t.gameObject.destroyed || t.gameObject.prefab) return false;
				return true;
			}
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
			c.gameObject = this;
			components.Add(c);
			Engine.Wake(this);
			return c;
		}

		// Calls the named method on every component that has it, passing value where the method takes one.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed) Engine.Call(c, methodName, value);
		}
	}
}
