// Stand-in for what the game's scenes and prefabs would hold (Unity engine, scene/prefab data): made blank
// on demand the first time the code reaches for it -- a missing path, a missing component, a serialized field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class BlankContent
	{
		/// <summary>The missing objects of a path are created (under `from`, or for GameObject.Find under
		/// the root the path names when it exists, else under the active scene's root).</summary>
		internal static Transform CreatePath(Transform from, string path)
		{
			string[] parts = path.Trim('/').Split('/');
			int index = 0;
			if (from == null)
			{
				List<GameObject> roots = EngineLoop.GetRoots(EngineLoop.ActiveSceneHandle);
				roots.AddRange(EngineLoop.GetRoots(EngineLoop.DontDestroySceneHandle));
				GameObject named = roots.Find(r => r.name == parts[0] && r.activeSelf);
				if (named != null) { from = named.transform; index = 1; }
				else
				{
					GameObject sceneRoot = roots.Find(r => r.activeSelf);
					if (sceneRoot == null) { sceneRoot = new GameObject(parts[0]); index = 1; }
					from = sceneRoot.transform;
				}
			}
			for (; index < parts.Length; index++)
			{
				Transform next = null;
				foreach (Transform child in from.m_children)
					if (!child.m_destroyed && child.gameObject.name == parts[index]) { next = child; break; }
				if (next == null)
				{
					next = new GameObject(parts[index]).transform;
					next.SetParent(from, false);
				}
				from = next;
			}
			return from;
		}

		/// <summary>A concrete component type the object lacks is added to it, unless data/catalog.txt
		/// says the prefab's root goes without it ("lacks" lines).</summary>
		internal static Component AddMissing(GameObject go, Type type)
		{
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
			if (EngineAssets.Lacks(go.m_prefabKey, type)) return null;
			return go.AddComponent(type);
		}

		/// <summary>Before Awake, each serialized field of a game script that is still null is filled.</summary>
		internal static void FillFields(Component c)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly) return;
			FillObject(c, c, 0);
		}

		internal static void FillObject(object target, Component owner, int depth)
		{
			// what this object's fields already hold is not reused for another of its fields
			HashSet<object> taken = new HashSet<object>();
			foreach (FieldInfo f in EngineLoop.SerializedFields(target.GetType()))
				if (f.GetValue(target) is Object held) taken.Add(held);
			foreach (FieldInfo f in EngineLoop.SerializedFields(target.GetType()))
			{
				if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(target) != null) continue;
				object value = BlankValue(f.FieldType, f.Name, f, owner, depth, taken);
				if (value != null) { f.SetValue(target, value); taken.Add(value); }
			}
		}

		static object BlankValue(Type type, string name, FieldInfo field, Component owner, int depth, HashSet<object> taken)
		{
			if (type == typeof(string)) return "";
			if (typeof(Object).IsAssignableFrom(type)) return BlankObject(type, name, owner, taken);
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				int count = 0;
				bool plain = element.IsValueType || element == typeof(string);
				if (plain && owner != null) count = 1;
				if (typeof(Object).IsAssignableFrom(element) && owner != null)
				{
					count = 1;
					foreach (object a in field?.GetCustomAttributes(false) ?? new object[0])
					{
						FieldInfo names = a.GetType().GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
						if (a.GetType().Name == "EnumIndexAttribute" && names != null) count = ((string[])names.GetValue(a)).Length;
					}
				}
				IList list;
				if (type.IsArray) list = Array.CreateInstance(element, count);
				else { list = (IList)Activator.CreateInstance(type); for (int i = 0; i < count; i++) list.Add(null); }
				for (int i = 0; i < count && plain; i++) list[i] = element == typeof(string) ? "" : Activator.CreateInstance(element);
				for (int i = 0; i < count && !plain; i++)
				{
					list[i] = BlankObject(element, count == 1 ? name : name + "_" + i, owner, taken);
					if (list[i] != null) taken.Add(list[i]);
				}
				return list;
			}
			if (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object value = Activator.CreateInstance(type, true);
				if (depth < 3) FillObject(value, owner, depth + 1);
				return value;
			}
			return null;
		}

		/// <summary>Whether a component sits on or under an object that holds another game script and is not the owner's
		/// object or one of its parents: a part of that script (another copy's, row's or item's), not one to share.</summary>
		static bool OthersPart(Component found, Component owner)
		{
			for (Transform t = found.transform; t != null; t = t.parent)
			{
				for (Transform up = owner.transform; up != null; up = up.parent)
					if (up == t) return false;
				foreach (Component c in t.gameObject.m_components)
					if (c != found && !c.m_destroyed && c.GetType().Assembly != typeof(Object).Assembly) return true;
			}
			return false;
		}

		static object BlankObject(Type type, string name, Component owner, HashSet<object> taken)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return type.IsAbstract ? null : EngineAssets.LoadScriptable(type);
			if (type == typeof(GameObject))
			{
				if (owner == null) return null;
				return CreatePath(owner.transform, name).gameObject;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (owner == null) return null;
				// a game script is reused from the same root tree, and an engine component of the field's name, unless it is
				// another script's part; else the field gets its own object
				foreach (Component found in owner.transform.root.gameObject.GetComponentsInChildren<Component>(true))
					if (found != owner && type.IsInstanceOfType(found) && !taken.Contains(found) && (found.GetType().Assembly != typeof(Object).Assembly || found.name == name) && !OthersPart(found, owner)) return found;
				if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
				if (typeof(Transform).IsAssignableFrom(type)) return CreatePath(owner.transform, name);
				return CreatePath(owner.transform, name).gameObject.AddComponent(type);
			}
			if (type.IsAbstract || type == typeof(Object)) return null;
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			return blank;
		}
	}
}
