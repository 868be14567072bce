// Stand-in for UnityEngine.Object (Unity engine): identity, names, destruction, Instantiate and lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		int m_id = ++s_nextId;
		string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value ?? ""; }

		public int GetInstanceID() { return m_id; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_destroyed); }
		public override int GetHashCode() { return m_id; }

		static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aAlive = IsAlive(a), bAlive = IsAlive(b);
			if (!aAlive || !bAlive) return aAlive == bAlive;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (IsAlive(obj)) EngineLoop.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (IsAlive(obj)) EngineLoop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_sceneHandle = EngineLoop.DontDestroySceneHandle;
		}

		/// <summary>Assets are copied member by member; GameObjects and components copy their whole tree.</summary>
		internal virtual Object CloneObject(Transform parent) { Object o = (Object)MemberwiseClone(); o.SetClonedId(); return o; }
		internal void SetClonedId() { m_id = ++s_nextId; m_destroyed = false; }

		/// <summary>
		/// A null original throws NullReferenceException here on the CloneObject call, unlike
		/// Unity, which throws an ArgumentException saying the object to instantiate is null.
		/// </summary>
		public static Object Instantiate(Object original) { return original.CloneObject(null); }
		public static Object Instantiate(Object original, Transform parent) { return original.CloneObject(parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = original.CloneObject(null);
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		/// <summary>
		/// worldPositionStays is ignored in this stub, unlike Unity, which keeps the clone's world
		/// position when it is true.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		public static Object FindObjectOfType(Type type) { return EngineLoop.FindActive(type); }
		public static T FindObjectOfType<T>() where T : Object { return (T)EngineLoop.FindActive(typeof(T)); }
	}
}
