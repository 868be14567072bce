// Stand-in for the Unity engine's player loop: object registry, lifecycle messages in Unity's order,
// coroutines, Invoke, deferred Destroy, Instantiate's tree copy and simulated time. The host calls RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>
		/// Every frame advances game time by exactly this step, unlike Unity, where deltaTime is
		/// measured from the real frame duration.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		public const int DontDestroySceneHandle = -1;

		/// <summary>The scene new root objects belong to (SceneManager sets it).</summary>
		public static int ActiveSceneHandle { get; set; } = 1;
		internal static float LevelLoadTime;
		public static void MarkLevelLoaded() { LevelLoadTime = Time.time; }

		public const int PrefabSceneHandle = -2;
		/// <summary>Called after each Update of a behaviour (the host delivers input right after SW_Input.Update).</summary>
		public static Action<MonoBehaviour> AfterUpdate;
		/// <summary>Called at the very start and end of each frame.</summary>
		public static Action FrameStarting, FrameEnded;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> s_awoken = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> s_started = new HashSet<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
		static int s_order;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float due; }

		/// <summary>Forgets every object and resets time (for a fresh start in tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) if (!go.m_destroyed && go.transform.parent == null) DestroyNow(go);
			s_objects.Clear(); s_behaviours.Clear(); s_awoken.Clear(); s_started.Clear();
			s_destroyQueue.Clear(); s_invokes.Clear();
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0f;
			Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0; Time.timeScale = 1f; LevelLoadTime = 0f; s_fixedTime = 0f;
			ActiveSceneHandle = 1;
			Application.ResetState();
		}

		internal static Object LoadAsset(string key, Type type) { return EngineAssets.Load(key, type); }

		// ---------------------------------------------------------------- registry

		internal static void Register(GameObject go) { s_objects.Add(go); }

		/// <summary>A prefab asset: kept out of every scene, so its scripts never wake.</summary>
		internal static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_sceneHandle = PrefabSceneHandle;
			return go;
		}

		public static IEnumerable<GameObject> AllObjects { get { return s_objects.ToArray(); } }

		public static List<GameObject> GetRoots(int sceneHandle)
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in s_objects)
				if (!go.m_destroyed && go.transform.parent == null && go.m_sceneHandle == sceneHandle) roots.Add(go);
			return roots;
		}

		public static int GetSceneHandle(GameObject go) { return go.transform.root.gameObject.m_sceneHandle; }

		internal static Object FindActive(Type type)
		{
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		internal static GameObject FindGameObject(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy || go.name != parts[0]) continue;
				if (path.StartsWith("/") && go.transform.parent != null) continue;
				if (parts.Length == 1) return go;
				Transform t = FindChildPath(go.transform, parts, 1);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			// Where Unity's GameObject.Find returns null for a path it cannot match, this stub
			// builds the missing objects with BlankContent.CreatePath and returns the last one.
			return BlankContent.CreatePath(null, path).gameObject;
		}

		internal static Transform FindPath(Transform from, string path)
		{
			if (string.IsNullOrEmpty(path)) return from;
			Transform t = FindChildPath(from, path.Split('/'), 0);
			// Unity's Transform.Find returns null when no child matches, but here the missing part
			// of the path is created under from and returned.
			return t ?? BlankContent.CreatePath(from, path);
		}

		static Transform FindChildPath(Transform from, string[] parts, int index)
		{
			if (index >= parts.Length) return from;
			foreach (Transform child in from.m_children)
			{
				if (child.m_destroyed || child.gameObject.name != parts[index]) continue;
				Transform t = FindChildPath(child, parts, index + 1);
				if (t != null) return t;
			}
			return null;
		}

		// ---------------------------------------------------------------- components and messages

		internal static Component OnMissingComponent(GameObject go, Type type)
		{
			if (go.m_destroyed) return null;
			// Unity's GetComponent gives null for a component the object does not have, while this
			// stub adds a blank one unless the catalog's "lacks" lines exclude that type for the
			// prefab.
			return BlankContent.AddMissing(go, type);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = CreateComponent(go, type);
			// Unlike Unity's AddComponent, which leaves unassigned reference fields null, null
			// serialized fields of a game script are filled with blank content here before Awake
			// runs.
			BlankContent.FillFields(c);
			if (c is MonoBehaviour mb && go.activeInHierarchy) Activate(mb);
			return c;
		}

		static Component CreateComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			c.m_order = ++s_order;
			go.m_components.Add(c);
			if (c is MonoBehaviour mb) s_behaviours.Add(mb);
			return c;
		}

		public static MethodInfo FindMessage(Type type, string name)
		{
			if (s_messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == 0) { found = m; break; }
				}
				if (found != null) break;
			}
			s_messages[(type, name)] = found;
			return found;
		}

		/// <summary>Sends a message as the engine does: an exception is logged and play goes on.</summary>
		public static void SendMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMessage(mb.GetType(), name);
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, null);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}

		static void Activate(MonoBehaviour mb)
		{
			if (mb.m_destroyed) return;
			if (s_awoken.Add(mb)) SendMessage(mb, "Awake");
			if (mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) SendMessage(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectChanged(go.transform, list);
			foreach (MonoBehaviour mb in list)
			{
				if (mb.m_destroyed) continue;
				if (active)
				{
					if (mb.gameObject.activeInHierarchy) Activate(mb);
				}
				else
				{
					if (mb.m_enabled && s_awoken.Contains(mb)) SendMessage(mb, "OnDisable");
					mb.StopAllCoroutines();
				}
			}
		}

		static void CollectChanged(Transform t, List<MonoBehaviour> list)
		{
			if (!t.gameObject.m_activeSelf) return;
			foreach (Component c in t.gameObject.m_components.ToArray())
				if (c is MonoBehaviour mb) list.Add(mb);
			foreach (Transform child in t.m_children.ToArray()) CollectChanged(child, list);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.gameObject.activeInHierarchy) return;
			if (mb.m_enabled) Activate(mb);
			else if (s_awoken.Contains(mb)) SendMessage(mb, "OnDisable");
		}

		// ---------------------------------------------------------------- destroy

		internal static void QueueDestroy(Object obj, float delay) { s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
				go.m_destroyed = true;
				go.transform.m_destroyed = true;
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				s_objects.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component comp)
			{
				DestroyComponent(comp);
				comp.gameObject.m_components.Remove(comp);
			}
			else obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed || c is Transform) return;
			if (c is MonoBehaviour mb)
			{
				if (s_awoken.Contains(mb))
				{
					if (mb.m_enabled && mb.gameObject.activeInHierarchy) SendMessage(mb, "OnDisable");
					SendMessage(mb, "OnDestroy");
				}
				mb.StopAllCoroutines();
				s_behaviours.Remove(mb);
				s_awoken.Remove(mb);
				s_started.Remove(mb);
			}
			c.m_destroyed = true;
		}

		/// <summary>Destroys every root of a scene (single-mode scene loads).</summary>
		public static void DestroyScene(int sceneHandle)
		{
			foreach (GameObject go in GetRoots(sceneHandle)) DestroyNow(go);
		}

		// ---------------------------------------------------------------- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = owner, m_root = routine };
			if (routine == null) { co.m_done = true; return co; }
			co.m_stack.Push(routine);
			owner.m_coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.m_wait = null;
			while (!co.m_stopped)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_done = true;
					break;
				}
				if (!more)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { co.m_done = true; break; }
					continue;
				}
				object current = top.Current;
				if (current is CustomYieldInstruction custom)
				{
					// checked when yielded: a condition that already holds goes on next frame
					co.m_wait = custom;
					co.m_waitFrame = Time.frameCount;
					co.m_waitStart = custom.keepWaiting ? -1f : 1f;
					return;
				}
				if (current is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				co.m_wait = current;
				co.m_waitStart = current is WaitForSeconds ? Time.time : 0f;
				co.m_waitFrame = Time.frameCount;
				return;
			}
			co.m_owner.m_coroutines.Remove(co);
		}

		static bool IsReady(Coroutine co, bool endOfFrame)
		{
			object w = co.m_wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.m_waitFrame >= Time.frameCount) return false;
			if (w == null) return true;
			if (w is WaitForSeconds wfs) return Time.time - co.m_waitStart >= wfs.m_seconds - 1e-5f;
			if (w is CustomYieldInstruction custom) return co.m_waitStart > 0f || !custom.keepWaiting;
			if (w is Coroutine other) return other.m_done || other.m_stopped;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_destroyed) continue;
				foreach (Coroutine co in mb.m_coroutines.ToArray())
				{
					if (co.m_stopped) { mb.m_coroutines.Remove(co); continue; }
					if (IsReady(co, endOfFrame)) Step(co);
				}
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
		}

		// ---------------------------------------------------------------- frames

		/// <summary>Unity's default fixed timestep; game time not yet covered by FixedUpdate steps.</summary>
		const float FixedStep = 0.02f;
		static float s_fixedTime;

		/// <summary>Runs one frame: Start, FixedUpdate steps, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy.</summary>
		public static void RunFrame()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += FrameTime;
			// Real time is simulated too, growing by one FrameTime each frame, while Unity reads
			// realtimeSinceStartup from the system clock; WaitForSecondsRealtime therefore counts
			// frames in this stub.
			Time.realtimeSinceStartup += FrameTime;
			FrameStarting?.Invoke();
			Video.VideoPlayer.UpdateAll();

			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_destroyed || !mb.isActiveAndEnabled || !s_awoken.Contains(mb) || !s_started.Add(mb)) continue;
				SendMessage(mb, "Start");
			}
			// FixedUpdate once per fixed step of game time, before Update; Time.deltaTime reads the step meanwhile
			float frameDelta = Time.deltaTime;
			for (s_fixedTime += frameDelta; s_fixedTime >= FixedStep - 1e-6f; s_fixedTime -= FixedStep)
			{
				Time.deltaTime = FixedStep;
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
				{
					if (mb.m_destroyed || !mb.isActiveAndEnabled || !s_started.Contains(mb)) continue;
					SendMessage(mb, "FixedUpdate");
				}
			}
			Time.deltaTime = frameDelta;
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_destroyed || !mb.isActiveAndEnabled || !s_started.Contains(mb)) continue;
				SendMessage(mb, "Update");
				AfterUpdate?.Invoke(mb);
			}
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.due > Time.time + 1e-5f) continue;
				s_invokes.Remove(e);
				if (e.owner && e.owner.gameObject.activeInHierarchy)
				{
					MethodInfo m = FindMessage(e.owner.GetType(), e.method);
					if (m != null)
					{
						try { m.Invoke(e.owner, null); }
						catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
					}
				}
			}
			RunCoroutines(false);
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_destroyed || !mb.isActiveAndEnabled || !s_started.Contains(mb)) continue;
				SendMessage(mb, "LateUpdate");
			}
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray())
			{
				if (d.Value > Time.time + 1e-5f) continue;
				s_destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			FrameEnded?.Invoke();
		}

		// ---------------------------------------------------------------- Instantiate

		internal static GameObject CloneTree(GameObject source, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyObjects(source, parent, map, pairs, true);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			copy.m_activeSelf = source.m_activeSelf;
			if (copy.activeInHierarchy) ActiveChanged(copy, true);
			return copy;
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, bool isRoot)
		{
			GameObject copy = new GameObject(source.name);
			copy.m_activeSelf = isRoot ? false : source.m_activeSelf;
			copy.m_prefabKey = source.m_prefabKey;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			RectTransform st = (RectTransform)source.transform, ct = (RectTransform)copy.transform;
			map[st] = ct;
			if (parent != null) ct.SetParent(parent, false);
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			ct.anchorMin = st.anchorMin; ct.anchorMax = st.anchorMax; ct.pivot = st.pivot; ct.sizeDelta = st.sizeDelta;
			ct.offsetMin = st.offsetMin; ct.offsetMax = st.offsetMax;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component nc = CreateComponent(copy, c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in source.transform.m_children.ToArray())
				if (!child.m_destroyed) CopyObjects(child.gameObject, ct, map, pairs, false);
			return copy;
		}

		public static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
			if (f.IsPublic) return true;
			foreach (object a in f.GetCustomAttributes(false))
				if (a.GetType().Name == "SerializeField" || a.GetType().Name == "SerializeReference") return true;
			return false;
		}

		public static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type type = value.GetType();
			// A delegate in a serialized field is handed over as is, so the clone shares the
			// source's handlers; Unity does not serialize delegates, so its clone keeps the
			// field's initial value instead.
			if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || depth > 8) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (type.IsSerializable && (type.IsClass || type.IsValueType) && !(value is IEnumerable))
			{
				object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}
	}
}
