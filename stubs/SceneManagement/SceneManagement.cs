// Stand-in for UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode): a list of loaded scenes, each a handle
// (the engine loop's scene handle of its root objects) with a name; loads complete at once.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1,
	}

	public struct Scene : IEquatable<Scene>
	{
		internal int m_Handle;

		internal Scene(int handle)
		{
			m_Handle = handle;
		}

		public int handle
		{
			get { return m_Handle; }
		}

		public string name
		{
			get
			{
				SceneManager.SceneData data = SceneManager.GetData(m_Handle);
				return data != null ? data.name : null;
			}
			set
			{
				SceneManager.Rename(m_Handle, value);
			}
		}

		public bool IsValid()
		{
			return SceneManager.GetData(m_Handle) != null;
		}

		public override string ToString()
		{
			return name ?? "";
		}

		public override int GetHashCode()
		{
			return m_Handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene && Equals((Scene)other);
		}

		public bool Equals(Scene other)
		{
			return m_Handle == other.m_Handle;
		}

		public static bool operator ==(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle == rhs.m_Handle;
		}

		public static bool operator !=(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle != rhs.m_Handle;
		}
	}

	public static class SceneManager
	{
		internal sealed class SceneData
		{
			public int handle;
			public string name;
		}

		private static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
		private static readonly List<int> s_Loaded = new List<int>();
		private static int s_NextHandle = 2;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		/// <summary>The scene that objects marked DontDestroyOnLoad belong to; never unloaded, not counted in sceneCount.</summary>
		public static Scene DontDestroyOnLoadScene
		{
			get
			{
				if (!s_Scenes.ContainsKey(EngineLoop.DontDestroySceneHandle))
				{
					AddData(EngineLoop.DontDestroySceneHandle, "DontDestroyOnLoad");
				}
				return new Scene(EngineLoop.DontDestroySceneHandle);
			}
		}

		internal static SceneData GetData(int handle)
		{
			if (handle == EngineLoop.DontDestroySceneHandle)
			{
				Scene unused = DontDestroyOnLoadScene;
			}
			else
			{
				EnsureActiveScene();
			}
			SceneData data;
			return handle != 0 && s_Scenes.TryGetValue(handle, out data) ? data : null;
		}

		private static SceneData AddData(int handle, string name)
		{
			SceneData data = new SceneData();
			data.handle = handle;
			data.name = name ?? "";
			s_Scenes[handle] = data;
			return data;
		}

		/// <summary>
		/// Unity always has one scene open: the engine loop's active scene handle (1 at start) is a loaded
		/// scene named "Untitled" until another is loaded (Scene.name can rename it).
		/// </summary>
		private static void EnsureActiveScene()
		{
			int handle = EngineLoop.ActiveSceneHandle;
			if (handle > 0 && !s_Scenes.ContainsKey(handle))
			{
				AddData(handle, "Untitled");
				s_Loaded.Add(handle);
				if (handle >= s_NextHandle)
				{
					s_NextHandle = handle + 1;
				}
			}
		}

		internal static void Rename(int handle, string name)
		{
			SceneData data = GetData(handle);
			if (data != null)
			{
				data.name = name ?? "";
			}
		}

		public static bool SetActiveScene(Scene scene)
		{
			EnsureActiveScene();
			if (!s_Loaded.Contains(scene.handle))
			{
				return false;
			}
			int previous = EngineLoop.ActiveSceneHandle;
			if (scene.handle != previous)
			{
				EngineLoop.ActiveSceneHandle = scene.handle;
				if (activeSceneChanged != null)
				{
					activeSceneChanged(new Scene(previous), scene);
				}
			}
			return true;
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			LoadSceneImmediate(sceneName, mode);
		}

		/// <summary>
		/// The stand-in's load: Single unloads every loaded scene (their roots are destroyed; DontDestroyOnLoad
		/// objects stay), then a new scene of that name is created, given its root by EngineAssets.BuildSceneRoot while it is active and,
		/// for Single, left active; sceneLoaded is raised.
		/// </summary>
		public static Scene LoadSceneImmediate(string sceneName, LoadSceneMode mode)
		{
			EnsureActiveScene();
			if (mode == LoadSceneMode.Single)
			{
				foreach (int handle in s_Loaded.ToArray())
				{
					Unload(handle);
				}
			}
			SceneData data = AddData(s_NextHandle++, sceneName);
			s_Loaded.Add(data.handle);
			Scene scene = new Scene(data.handle);

			int previous = EngineLoop.ActiveSceneHandle;
			EngineLoop.ActiveSceneHandle = data.handle;
			if (mode == LoadSceneMode.Single)
			{
				EngineLoop.MarkLevelLoaded();
			}
			EngineAssets.BuildSceneRoot(sceneName);
			if (mode == LoadSceneMode.Single || !s_Loaded.Contains(previous))
			{
				if (activeSceneChanged != null)
				{
					activeSceneChanged(new Scene(previous), scene);
				}
			}
			else
			{
				EngineLoop.ActiveSceneHandle = previous;
			}
			if (sceneLoaded != null)
			{
				sceneLoaded(scene, mode);
			}
			return scene;
		}

		private static void Unload(int handle)
		{
			SceneData data = GetData(handle);
			if (data == null || !s_Loaded.Contains(handle))
			{
				return;
			}
			EngineLoop.DestroyScene(handle);
			s_Loaded.Remove(handle);
			if (EngineLoop.ActiveSceneHandle == handle && s_Loaded.Count > 0)
			{
				EngineLoop.ActiveSceneHandle = s_Loaded[0];
			}
			if (sceneUnloaded != null)
			{
				sceneUnloaded(new Scene(handle));
			}
		}

		/// <summary>Forgets every scene (for a fresh start in tests, after EngineLoop.Reset).</summary>
		public static void ResetAll()
		{
			s_Scenes.Clear();
			s_Loaded.Clear();
			s_NextHandle = 2;
		}
	}
}
