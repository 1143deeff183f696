// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and Collider.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;
		internal bool awoken, enabledCalled, started;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; name = value.name; }
		}
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }

		internal Component CloneFor(GameObject go)
		{
			var c = (Component)MemberwiseClone();
			c.destroyed = false;
			c.awoken = c.enabledCalled = c.started = false;
			c.gameObject = go;
			go.components.Add(c);
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; if (gameObject != null) Engine.Wake(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}
}
