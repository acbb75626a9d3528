// Stand-in for UnityEngine.GameObject (Unity 3): components, `active`, the old shortcut properties,
// Find by name or path, and SendMessage by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool m_active = true;
		Transform m_transform;

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_go = this;
			components.Add(m_transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active == value) return;
				m_active = value;
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.enabled) continue;
					if (value) Engine.Wake(mb);
					else if (mb.awoken) Engine.Call(mb, "OnDisable");
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: no class named " + className); return null; }
			return AddComponent(t);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Engine.Create(type);
			c.m_go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Serializer.FillDefaults(mb);
				// Unity runs Awake inside AddComponent. Here, while Engine.Build is running, Awake
				// and OnEnable are held until the build returns.
				if (m_active) Engine.Wake(mb);
			}
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (Alive(c) && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (Alive(c) && c is T) list.Add((T)c);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list) where T : Component
		{
			if (go.active) list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list);
		}

		// "Name", "A/B" (B under an A anywhere) or "/Root/Child"; active objects only, as in Unity.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!Alive(go) || !go.m_active || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.gameObject.name == parts[i];
				}
				if (ok && rooted && t.parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, false, null); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, true, value); }
	}
}
