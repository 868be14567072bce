// Stand-in for UnityEngine.GameObject (Unity engine): components, activity and lookup by name or path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal int m_sceneHandle;
		/// <summary>The key of the prefab this root was made from (blank content consults the catalog by it).</summary>
		internal string m_prefabKey;
		readonly RectTransform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_sceneHandle = EngineLoop.ActiveSceneHandle;
			// Every object gets a RectTransform in this stub, unlike Unity, where a new GameObject
			// gets a plain Transform and only UI objects carry a RectTransform.
			m_transform = new RectTransform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineLoop.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				Transform t = m_transform;
				for (; t.parent != null; t = t.parent)
					if (!t.gameObject.m_activeSelf) return false;
				return t.gameObject.m_activeSelf && t.gameObject.m_sceneHandle != EngineLoop.PrefabSceneHandle;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			bool after = activeInHierarchy;
			if (before != after) EngineLoop.ActiveChanged(this, after);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType)) return m_transform;
			return EngineLoop.AddComponent(this, componentType);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return EngineLoop.OnMissingComponent(this, type);
		}
		public bool TryGetComponent<T>(out T component)
		{
			component = default(T);
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T found) { component = found; return true; }
			return false;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T found) list.Add(found);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			// the object itself is checked whether it is active or not; its children only when active
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T own) return own;
			foreach (T c in GetComponentsInChildren<T>(includeInactive)) return c;
			if (!activeInHierarchy && !includeInactive) return default(T);
			return (T)(object)EngineLoop.OnMissingComponent(this, typeof(T));
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(m_transform, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.m_activeSelf) return;
			foreach (Component c in t.gameObject.m_components)
				if (!c.m_destroyed && c is T found) list.Add(found);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), includeInactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.m_components)
					if (!c.m_destroyed && c is T found) return found;
			return default(T);
		}

		/// <summary>Finds an active object by name or by path from a root.</summary>
		public static GameObject Find(string name) { return EngineLoop.FindGameObject(name); }

		internal override Object CloneObject(Transform parent) { return EngineLoop.CloneTree(this, parent); }
	}
}
