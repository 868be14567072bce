// The start: plays the Unity engine's part for the game's scripts. It builds the Boot scene as the game's
// Boot scene holds it, runs frames on the engine stand-in, and reads one typed command a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

/// <summary>
/// Defaults used when no flag overrides them: the data folder sits beside the executable, and the
/// install folder is "steam" under the working directory.
/// </summary>
public class HostOptions
{
	public string DataFolder = Path.Combine(AppContext.BaseDirectory, "data");
	public string InstallFolder = Path.Combine(Directory.GetCurrentDirectory(), "steam");
	public string Language = "english";
	public string PersonaName = "Player";
}

public class GameHost
{
	readonly TextWriter output;
	/// <summary>
	/// Hold what Report last saw, so that it prints only the changes from one frame to the next.
	/// </summary>
	readonly List<string> lastRoots = new List<string>();
	readonly List<string> lastWindows = new List<string>();

	public GameObject BootObject { get; private set; }
	public string InstallFolder { get; private set; }

	GameHost(TextWriter output) { this.output = output; }

	/// <summary>Builds the Boot scene: a root "Boot" carrying Config first, the managers, an EventSystem and Boot.</summary>
	public static GameHost Start(HostOptions options, TextWriter output = null)
	{
		// Clears shared engine, Steam, scene and input state before building. The loop below walks
		// each game type's base chain and nulls the static mInstance of every closed Singleton<>
		// or SingletonMono<> base, so a second Start in one process gets fresh singletons.
		EngineLoop.Reset();
		// a fresh start: the game's singletons are made anew, as in a new process
		foreach (Type t in typeof(Boot).Assembly.GetTypes())
			for (Type b = t; b != null; b = b.BaseType)
				if (b.IsGenericType && !b.ContainsGenericParameters && (b.GetGenericTypeDefinition() == typeof(Singleton<>) || b.GetGenericTypeDefinition() == typeof(SingletonMono<>)))
					b.GetField("mInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		EngineAssets.DataFolder = options.DataFolder;
		EngineAssets.PrefabMade = SceneContent.Apply;
		SteamStandIn.Reset();
		SteamStandIn.InstallDir = options.InstallFolder;
		SteamStandIn.Language = options.Language;
		SteamStandIn.PersonaName = options.PersonaName;
		// Makes sure the install folder exists; if it is already there, nothing changes.
		Directory.CreateDirectory(options.InstallFolder);
		UnityEngine.SceneManagement.SceneManager.ResetAll();
		StandInInput.Reset();
		// the generated wrapper's actions are delivered right after SW_Input reads the keyboard
		EngineLoop.AfterUpdate = mb => { if (mb is SW_Input) InputSystem.RaiseActionEvents(); };

		GameHost host = new GameHost(output ?? Console.Out);
		GameObject boot = new GameObject("Boot");
		host.BootObject = boot;
		host.InstallFolder = options.InstallFolder;
		// Components are added in this array's order, so Config comes first and Boot comes last.
		foreach (Type t in new[] { typeof(Config), typeof(GS_Input), typeof(SW_Input), typeof(SW_Mng), typeof(GS_AddressablesMng),
			typeof(GS_FadeMng), typeof(GS_ObjectPool), typeof(GX_ScreenShot), typeof(EventSystem), typeof(Boot) })
			boot.AddComponent(t);
		// Prints the starting scene and windows, which fills lastRoots and lastWindows for later
		// comparisons.
		host.Report();
		return host;
	}

	/// <summary>Runs one frame; a key typed for the previous frame is released in this one.</summary>
	public void Frame()
	{
		// The steps run in a fixed order: the engine frame, then releasing the key pressed for
		// this frame, then Steam callbacks, then the change report.
		EngineLoop.RunFrame();
		StandInInput.EndFrame();
		SteamAPI.RunCallbacks();
		Report();
	}

	/// <summary>
	/// Stops early once the game asks to quit; if n is zero or less, no frame runs.
	/// </summary>
	public void Frames(int n) { for (int i = 0; i < n && !Application.isQuitRequested; i++) Frame(); }

	public void Press(string keyName)
	{
		// The key is held during the frame that follows and released at the end of that frame.
		StandInInput.Press(keyName);
		Frame();
	}

	/// <summary>Prints each scene change and each window opened or closed.</summary>
	void Report()
	{
		// Only the active scene's active roots count. If the list is empty, nothing is printed,
		// but lastRoots is still cleared, so the same scene is printed again when it returns.
		List<string> roots = EngineLoop.GetRoots(EngineLoop.ActiveSceneHandle).Where(r => r.activeSelf).Select(r => r.name).ToList();
		if (!roots.SequenceEqual(lastRoots) && roots.Count > 0) output.WriteLine("[scene] " + string.Join(", ", roots));
		lastRoots.Clear(); lastRoots.AddRange(roots);
		List<string> windows = new List<string>();
		// The Unity bool check on BootObject also treats a destroyed object as absent.
		Transform layer = BootObject ? BootObject.transform.Find("Common_Canvas/Window") : null;
		if (layer != null)
			foreach (Transform w in layer)
				if (w.gameObject.activeSelf && w.name != "WindowFilter") windows.Add(w.name);
		// Except is a set difference, so two windows with the same name are reported as one.
		foreach (string w in windows.Except(lastWindows)) output.WriteLine("[window] " + w + " opened");
		foreach (string w in lastWindows.Except(windows)) output.WriteLine("[window] " + w + " closed");
		lastWindows.Clear(); lastWindows.AddRange(windows);
	}

	/// <summary>What a scene's or prefab's wiring would do: calls a public method on the active object holding Type
	/// ("Type.method"), or on the active object of that name holding it ("Name.Type.method").</summary>
	public object Call(string target, params string[] args)
	{
		// For example, "Win_Confirm.GS_WindowBase.onClick" splits at its last dot into the method
		// "onClick". The rest, "Win_Confirm.GS_WindowBase", still contains a dot, so it becomes
		// the object "Win_Confirm" and the type "GS_WindowBase".
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), objectName = null;
		if (typeName.Contains('.')) { objectName = typeName.Substring(0, typeName.LastIndexOf('.')); typeName = typeName.Substring(objectName.Length + 1); }
		Type type = EngineAssets.FindType(typeName, typeof(Component));
		if (type == null) throw new ArgumentException("no such type: " + typeName);
		// When an object name is given, the holder is the first component assignable to the type
		// on the first active-in-hierarchy object with that name. Subclasses match too.
		Component holder = objectName == null ? (Component)UnityEngine.Object.FindObjectOfType(type)
			: EngineLoop.AllObjects.Where(go => go && go.activeInHierarchy && go.name == objectName).Select(go => go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType)).FirstOrDefault(c => c != null);
		if (holder == null) throw new ArgumentException("no active object holds " + type.Name);
		string name = target.Substring(dot + 1);
		// The overload is chosen by name and argument count alone. If several overloads match, the
		// first one wins, and its parameter types decide how the text arguments are converted.
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
			.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
		if (method == null) throw new ArgumentException("no public method " + name + " with " + args.Length + " arguments on " + type.Name);
		ParameterInfo[] ps = method.GetParameters();
		object[] values = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) values[i] = ConvertArg(args[i], ps[i].ParameterType, holder);
		object result = method.Invoke(holder, values);
		// An IEnumerator result is started as a coroutine on its holder, so its steps advance in
		// the frames that follow.
		if (result is IEnumerator routine && holder is MonoBehaviour mb) mb.StartCoroutine(routine);
		return result;
	}

	static object ConvertArg(string text, Type type, Component holder)
	{
		if (type == typeof(string)) return text;
		if (type == typeof(int)) return int.Parse(text);
		// Invariant culture makes "0.5" parse the same way on any locale. Enum.Parse accepts
		// either member names or numbers.
		if (type == typeof(float)) return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
		if (type == typeof(bool)) return bool.Parse(text);
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(GameObject))
		{
			// Looks for the first descendant with this name, including the holder itself and
			// inactive objects. If none is found, the text is used as a Find path such as "A/B".
			Transform found = holder.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == text);
			return (found ?? holder.transform.Find(text)).gameObject;
		}
		return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>The screen's stand-in: the active scene's and windows' active objects with their texts.</summary>
	public string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in EngineLoop.GetRoots(EngineLoop.ActiveSceneHandle).Where(r => r.activeSelf)) ShowTree(root.transform, 0, sb);
		Transform layer = BootObject ? BootObject.transform.Find("Common_Canvas") : null;
		if (layer != null) ShowTree(layer, 0, sb);
		return sb.ToString();
	}

	static void ShowTree(Transform t, int depth, StringBuilder sb)
	{
		// An inactive object hides its whole subtree, even children that are active themselves.
		if (!t.gameObject.activeSelf) return;
		string text = null;
		foreach (Component c in t.gameObject.GetComponents<Component>())
		{
			// The text comes from the first non-Transform component that has a public string
			// "text" property. If there is no text, the name of an enabled Image's sprite is shown
			// instead, then an enabled SpriteRenderer's. For example, a node at depth 2 prints as
			// four spaces followed by Title: "Hi".
			PropertyInfo p = c.GetType().GetProperty("text", typeof(string));
			if (p != null && !(c is Transform)) { text = (string)p.GetValue(c); break; }
		}
		sb.Append(new string(' ', depth * 2)).Append(t.name);
		if (!string.IsNullOrEmpty(text)) sb.Append(": \"").Append(text.Replace("\n", "\\n")).Append('"');
		else if (t.TryGetComponent(out UnityEngine.UI.Image image) && image.enabled && image.sprite != null && image.sprite.name != "") sb.Append(" [").Append(image.sprite.name).Append(']');
		else if (t.TryGetComponent(out SpriteRenderer sprite) && sprite.enabled && sprite.sprite != null && sprite.sprite.name != "") sb.Append(" [").Append(sprite.sprite.name).Append(']');
		sb.AppendLine();
		foreach (Transform child in t) ShowTree(child, depth + 1, sb);
	}

	/// <summary>Runs one typed command; false once the program has ended.</summary>
	public bool Execute(string line)
	{
		// A blank line simply advances one frame.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) { Frame(); return !Application.isQuitRequested; }
		try
		{
			switch (words[0])
			{
				case "quit": return false;
				// "wait 30" runs up to 30 frames; "show" and "call" each run one frame after their
				// work. Any other first word is taken as a key name, and the remaining words are
				// ignored.
				case "wait": Frames(words.Length > 1 ? int.Parse(words[1]) : 1); break;
				case "show": output.Write(Show()); Frame(); break;
				case "call": Call(words[1], words.Skip(2).ToArray()); Frame(); break;
				default: Press(words[0]); break;
			}
		}
		catch (Exception e)
		{
			// Reflection wraps exceptions from invoked methods, so the inner exception is
			// unwrapped to print the game's own message. A failed command runs no frame and does
			// not end the loop.
			Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
			output.WriteLine("error: " + inner.Message);
		}
		return !Application.isQuitRequested;
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		HostOptions options = new HostOptions();
		// Arguments are read in flag/value pairs. An unknown flag skips its value, and a lone
		// trailing argument is ignored. For example, "--data ../d --name Ann" sets the full path
		// of ../d and the name Ann.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--data": options.DataFolder = Path.GetFullPath(args[i + 1]); break;
				case "--install": options.InstallFolder = Path.GetFullPath(args[i + 1]); break;
				case "--language": options.Language = args[i + 1]; break;
				case "--name": options.PersonaName = args[i + 1]; break;
			}
		}
		GameHost host = GameHost.Start(options);
		// One frame runs before the first command is read.
		host.Frame();
		string line;
		// The loop ends at the end of input, on "quit", or on the game's quit request; the exit
		// code is 0 in every case.
		while ((line = Console.ReadLine()) != null)
		{
			if (!host.Execute(line)) break;
		}
		return 0;
	}
}
