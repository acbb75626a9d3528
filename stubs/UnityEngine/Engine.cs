// The engine's part that a Unity player does by itself, for the host (example, tests) to drive:
// the frame loop (Awake, OnEnable, Start once, Update, LateUpdate, OnDestroy), deferred Destroy and
// level loads, scene builders registered by name (scenes are not written: the host builds them in
// code), SendMessage by name, FindObjectOfType and Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;
		internal static readonly List<string> pendingAdditive = new List<string>();
		static readonly List<Object> s_pendingDestroy = new List<Object>();
		static readonly List<string> s_levels = new List<string>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static List<MonoBehaviour> s_building;
		// exceptions the scripts threw; Unity logs them and goes on
		public static readonly List<Exception> errors = new List<Exception>();

		public static GameObject[] Objects() { return objects.ToArray(); }

		// Build order: the index LoadLevel(int) and loadedLevel use.
		public static void RegisterScene(string name, Action build)
		{
			LevelIndex(name);
			s_scenes[name] = build;
		}

		internal static int LevelIndex(string name)
		{
			if (name == null) return -1;
			if (!s_levels.Contains(name)) s_levels.Add(name);
			return s_levels.IndexOf(name);
		}

		internal static string LevelName(int index) { return index >= 0 && index < s_levels.Count ? s_levels[index] : null; }

		// Objects made inside build() wake (Awake, OnEnable) when it returns, as a loaded scene does:
		// last made first, so children wake before their parents.
		public static void Build(Action build)
		{
			bool outer = s_building == null;
			if (outer) s_building = new List<MonoBehaviour>();
			try { build(); }
			finally
			{
				if (outer)
				{
					List<MonoBehaviour> list = s_building;
					s_building = null;
					for (int i = list.Count - 1; i >= 0; i--) Wake(list[i]);
				}
			}
		}

		public static void Frame(float seconds = 0.1f)
		{
			// Time advances by the fixed step given, 0.1 s unless stated, not by a real clock as
			// in Unity, so ten frames always add one second to Time.time.
			Time.deltaTime = seconds;
			Time.time += seconds;
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour mb in live)
				if (Running(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in live)
				if (Running(mb) && mb.started) Call(mb, "Update");
			foreach (MonoBehaviour mb in live)
				if (Running(mb) && mb.started) Call(mb, "LateUpdate");
			EndOfFrame();
		}

		public static void Frames(int count, float seconds = 0.1f)
		{
			for (int i = 0; i < count; i++) Frame(seconds);
		}

		/// <summary>
		/// OnGUI runs only when the host calls this, once per call. Unity calls it by itself every
		/// frame, once or more per input event.
		/// </summary>
		public static void OnGUI() { Broadcast("OnGUI", false, null); }
		public static void Pause(bool pause) { Broadcast("OnApplicationPause", true, pause); }

		static void Broadcast(string method, bool hasArg, object arg)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (Running(mb)) Invoke(mb, method, hasArg, arg, false);
		}

		static bool Running(MonoBehaviour mb) { return Object.Alive(mb) && mb.enabled && mb.gameObject.active && mb.awoken; }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static void EndOfFrame()
		{
			while (s_pendingDestroy.Count > 0)
			{
				Object[] list = s_pendingDestroy.ToArray();
				s_pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				// Unity logs an error and keeps the current scene when a level cannot be loaded.
				// Here the current roots are destroyed first, so a name with no builder leaves an
				// empty world.
				foreach (GameObject go in objects.ToArray())
					if (Object.Alive(go) && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				Application.loadedLevelName = name;
				LoadScene(name);
			}
			while (pendingAdditive.Count > 0)
			{
				string name = pendingAdditive[0];
				pendingAdditive.RemoveAt(0);
				LoadScene(name);
			}
		}

		static void LoadScene(string name)
		{
			Action build;
			LevelIndex(name);
			if (s_scenes.TryGetValue(name, out build)) Build(build);
			else Debug.Log("Level '" + name + "' loaded: it has no scene here");
		}

		// Back to an empty world: no objects, prefs, time, input or pending loads.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			s_pendingDestroy.Clear();
			pendingLevel = null;
			pendingAdditive.Clear();
			s_levels.Clear();
			s_scenes.Clear();
			errors.Clear();
			Application.loadedLevelName = null;
			Application.systemLanguage = SystemLanguage.English;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Time.time = 0;
			Time.deltaTime = 0;
			PlayerPrefs.DeleteAll();
			Input.touchCount = 0;
			Array.Clear(Input.mouseButtons, 0, Input.mouseButtons.Length);
			Input.keysHeld.Clear();
			iPhoneKeyboard.current = null;
			GUI.clicked = null;
			WWW.ClearCache();
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (s_building != null) { s_building.Add(mb); return; }
			if (!Object.Alive(mb) || !mb.gameObject.active) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled) Call(mb, "OnEnable");
		}

		internal static void Destroy(Object obj)
		{
			if (Object.Alive(obj) && !s_pendingDestroy.Contains(obj)) s_pendingDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Retire(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) Retire(c);
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		static void Retire(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.active) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in objects)
			{
				if (!Object.Alive(go) || !go.active) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		internal static object Create(Type type)
		{
			try { return Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
		}

		// ---- messages -------------------------------------------------------------------------

		internal static void Call(MonoBehaviour mb, string method) { Invoke(mb, method, false, null, false); }

		internal static void Send(GameObject go, string method, bool hasArg, object arg)
		{
			if (!go.active) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && Object.Alive(c)) received |= Invoke((MonoBehaviour)c, method, hasArg, arg, true);
			// Unity's SendMessage by default requires a receiver and logs an error when none has
			// the method. This stub writes only a plain log line.
			if (!received) Debug.Log("SendMessage " + method + " has no receiver on " + go.name);
		}

		// Calls the method of that name (any access, also inherited): with the argument when it takes
		// one, without when it takes none. Exceptions are logged, as Unity does.
		static bool Invoke(MonoBehaviour mb, string name, bool hasArg, object arg, bool message)
		{
			MethodInfo m = Find(mb.GetType(), name, hasArg, arg);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] {
				hasArg ? arg : (ps[0].IsOptional ? ps[0].DefaultValue : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null)) };
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e)
			{
				errors.Add(e.InnerException);
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();

		static MethodInfo Find(Type type, string name, bool hasArg, object arg)
		{
			string key = type.FullName + "." + name;
			MethodInfo[] all;
			if (!s_methods.TryGetValue(key, out all))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() && x.GetParameters().Length == m.GetParameters().Length))
							list.Add(m);
				s_methods[key] = all = list.ToArray();
			}
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in all)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null && (!hasArg || (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))) one = m;
			}
			return hasArg ? (one ?? none) : (none ?? one);
		}

		// ---- Instantiate ----------------------------------------------------------------------

		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = null;
			Build(() =>
			{
				clone = CloneTree(src, null, map);
				clone.name = src.name + "(Clone)";
				clone.transform.localPosition = src.transform.position;
				clone.transform.localEulerAngles = src.transform.eulerAngles;
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component) Serializer.CopyFields((Component)kv.Key, (Component)kv.Value, map);
				foreach (Object copy in map.Values)
					if (copy is MonoBehaviour) Wake((MonoBehaviour)copy);
			});
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localEulerAngles = src.transform.localEulerAngles;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || !Object.Alive(c)) continue;
				Component copy = (Component)Create(c.GetType());
				copy.m_go = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, go.transform, map);
			return go;
		}
	}
}
