// Stand-in for UnityEngine's static services (Unity engine): Time, Application, Debug, Screen, Input and
// Resources. The legacy Input reads the Input System stand-in's keyboard and mouse. Time advances by a fixed 1/60 s frame; logs go to standard error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - EngineLoop.LevelLoadTime; } }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void ResetState() { logMessageReceived = null; isQuitRequested = false; }
		internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }

		/// <summary>Set by Quit(); the host ends its loop when it is true.</summary>
		public static bool isQuitRequested { get; private set; }
		public static void Quit() { isQuitRequested = true; }
		/// <summary>
		/// In this stub the URL is only logged and nothing is opened, unlike Unity, which hands it
		/// to the system browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		public static string dataPath { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "data");
		public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "persistent");
		public static string streamingAssetsPath { get { return dataPath; } }
		public static string temporaryCachePath { get; set; } = System.IO.Path.GetTempPath();
	}

	public static class Debug
	{
		static void Write(LogType type, string text, string stack)
		{
			Console.Error.WriteLine("[" + type + "] " + text + (type == LogType.Exception ? "\n" + stack : ""));
			Application.RaiseLog(text, stack ?? "", type);
		}
		public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", null); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null", null); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", null); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		/// <summary>
		/// Only a log line is written in this stub, unlike Unity, which pauses the editor.
		/// </summary>
		public static void Break() { Write(LogType.Log, "Debug.Break", null); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		/// <summary>
		/// This stub always reports a single fixed 1920x1080 60 Hz mode, whatever the display
		/// supports, unlike Unity, which lists the display's real modes.
		/// </summary>
		public static Resolution[] resolutions { get { return new Resolution[] { new Resolution { width = 1920, height = 1080, refreshRate = 60 } }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
		public static bool GetKeyDown(KeyCode key)
		{
			return Enum.TryParse(key.ToString(), out InputSystem.Key k) && InputSystem.Keyboard.current != null && InputSystem.Keyboard.current[k].wasPressedThisFrame;
		}
		public static bool GetMouseButton(int button) { return InputSystem.Mouse.current != null && InputSystem.Mouse.current.GetButtonControl(button).isPressed; }
		public static bool GetMouseButtonDown(int button) { return InputSystem.Mouse.current != null && InputSystem.Mouse.current.GetButtonControl(button).wasPressedThisFrame; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) { return EngineLoop.LoadAsset(path, type); }
		/// <summary>
		/// This stub returns a fresh operation and unloads nothing, unlike Unity, which frees
		/// assets nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
