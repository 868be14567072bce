// Tests through the game's own classes, joined as the host joins them (host/Program.cs).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
	/// <summary>The host's Boot scene with a fresh install folder; output is collected in Log.</summary>
	public static GameHost Start(out StringWriter log, string language = "english")
	{
		string install = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		log = new StringWriter();
		return GameHost.Start(new HostOptions { InstallFolder = install, Language = language }, log);
	}

	/// <summary>A serialized or private field's value (what the screen holds), read by reflection.</summary>
	public static object Get(object o, string field)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(o);
		}
		throw new MissingFieldException(o.GetType().Name, field);
	}

	public static bool SceneIs(string name) { return EngineLoop.GetRoots(EngineLoop.ActiveSceneHandle).Any(r => r.name == name && r.activeSelf); }

	public static void FramesUntil(GameHost host, Func<bool> done, int max = 900)
	{
		for (int i = 0; i < max && !done(); i++) host.Frame();
	}

	/// <summary>Boot -> Title -> main menu as typed (wait, the logo's clip event, L). The save state is a player's who
	/// has seen the tutorial (unless endTutorial is false), with the given stages cleared.</summary>
	public static GameHost ToMainMenu(out StringWriter log, bool endTutorial = true, string[] clears = null, string install = null, bool allClear = false, string language = "english")
	{
		GameHost host = install == null ? Start(out log, language) : GameHost.Start(new HostOptions { InstallFolder = install, Language = language }, log = new StringWriter());
		host.Frames(400);
		host.Execute("call Title.execute Logo");
		if (endTutorial) Singleton<GameData>.Instance.CommonData.setEndTutorial(true);
		if (allClear) Singleton<GameData>.Instance.CommonData.setAllClearState(CommonSaveData.E_ALL_CLEAR_STATE.READY_MSG);
		foreach (string id in clears ?? new string[0]) Singleton<GameData>.Instance.StageData.getStageData(id).IS_CLEAR = 1;
		host.Press("L");
		FramesUntil(host, () => UnityEngine.Object.FindObjectOfType<MainMenu>() != null && UnityEngine.Object.FindObjectOfType<MainMenu>().IS_PLAY);
		return host;
	}
}

public class BootTests
{
	[Fact]
	public void BootSceneWakesConfigBeforeTheInputManager()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		host.Frames(2);
		Assert.NotNull(Config.game);
		// SW_Input.Awake sized its players from Config.game, so Config woke first
		Assert.Equal(GS_Input.E_KEY_TYPE.Keyboard, SingletonMono<SW_Input>.Instance.KEY_TYPE);
	}
}
