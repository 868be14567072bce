// The start: Boot -> Splash -> Title -> main menu, the quit window, texts and the error overlay.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>
	/// True when any root object of the active scene has the given name, so a scene is recognised
	/// by its root object rather than by a scene name.
	/// </summary>
	static bool SceneIs(string name) { return EngineLoop.GetRoots(EngineLoop.ActiveSceneHandle).Any(r => r.name == name); }

	/// <summary>
	/// Lets the start run 400 frames, then calls Title.execute with "Logo", the point the tests
	/// below use before pressing keys on the title.
	/// </summary>
	static GameHost ToTitleLoop(out StringWriter log, string language = "english")
	{
		GameHost host = TestHost.Start(out log, language);
		host.Frames(400);
		host.Call("Title.execute", "Logo");
		return host;
	}

	[Fact]
	public void FirstRunWritesTheSaveAndASecondRunLoadsIt()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		host.Frames(400);
		Assert.Contains("[scene] Splash", log.ToString());
		Assert.True(SceneIs("Title"));
		Assert.True(Singleton<GameData>.Instance.IS_PLAY);
		// Single() fails the test if the save folder holds no .bin file or more than one.
		string save = Directory.GetFiles(Path.Combine(host.InstallFolder, "save"), "*.bin").Single();
		System.DateTime written = File.GetLastWriteTimeUtc(save);

		// A second host on the same install folder must find the save, so an unchanged write time
		// shows it was loaded, not written again.
		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.True(Singleton<GameData>.Instance.IS_PLAY);
		Assert.Equal(written, File.GetLastWriteTimeUtc(save));
		// a save file that holds some other type is refused before that type is made
		using (FileStream file = File.Create(save)) new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new System.Text.StringBuilder("x"));
		Assert.Throws<System.Runtime.Serialization.SerializationException>(() => GS_FileMng.loadData_obj(Path.GetFileNameWithoutExtension(save), Path.GetDirectoryName(save) + Path.DirectorySeparatorChar));
	}

	[Fact]
	public void TablesAndBoardsEndingInANewlineLoad()
	{
		// A fresh GUID folder keeps each run's copy apart; the copy keeps every file's path
		// relative to the data folder.
		string data = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"), "data");
		foreach (string file in Directory.GetFiles(new HostOptions().DataFolder, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(data, Path.GetRelativePath(new HostOptions().DataFolder, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		// One trailing newline is added to each of the three files, and the rest of the test
		// checks that loading, the title and a board still work.
		File.AppendAllText(Path.Combine(data, "MusicTable.csv"), "\n");
		File.AppendAllText(Path.Combine(data, "Language.tsv"), "\n");
		File.AppendAllText(Path.Combine(data, "Q1_001.txt"), "\n");
		StringWriter log = new StringWriter();
		GameHost host = GameHost.Start(new HostOptions { DataFolder = data, InstallFolder = Path.Combine(data, "..", "steam") }, log);
		host.Frames(400);
		Assert.True(Singleton<GameData>.Instance.IS_PLAY);
		// Marks the tutorial as ended before the title is left.
		Singleton<GameData>.Instance.CommonData.setEndTutorial(true);
		host.Execute("call Title.execute Logo");
		host.Press("L");
		// Waits until a MainMenu exists and reports IS_PLAY, so the next presses reach it.
		TestHost.FramesUntil(host, () => UnityEngine.Object.FindObjectOfType<MainMenu>() != null && UnityEngine.Object.FindObjectOfType<MainMenu>().IS_PLAY);
		host.Press("L"); host.Frames(200);
		host.Press("L"); host.Frames(400);
		Assert.True(SceneIs("Puzzle"));
		// The log overlay stays hidden only if nothing was logged as an error on the way.
		Assert.False(host.BootObject.transform.Find("Common_Canvas/Log").gameObject.activeSelf);
	}

	[Fact]
	public void ConfirmOnTheTitleFadesToTheMainMenu()
	{
		GameHost host = ToTitleLoop(out StringWriter log);
		host.Press("L");
		host.Frames(200);
		Assert.True(SceneIs("MainMenu"));
	}

	[Fact]
	public void EscapeOpensTheQuitWindowCancelClosesItConfirmEnds()
	{
		GameHost host = ToTitleLoop(out StringWriter log);
		host.Press("Escape");
		host.Frames(30);
		Assert.Contains("[window] Win_AppShutdown opened", log.ToString());
		// K is the cancel key here; the second Escape reopens the window so that L confirms it.
		host.Press("K");
		host.Frames(30);
		Assert.Contains("[window] Win_AppShutdown closed", log.ToString());
		host.Press("Escape");
		host.Frames(30);
		host.Press("L");
		// Checked right after the press, with no further frames.
		Assert.True(Application.isQuitRequested);
	}

	[Fact]
	public void LabelsComeFromTheLanguageTableInTheChosenLanguage()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log, language: "japanese");
		Assert.Contains("txtTitle: \"パズル\"", host.Show());
	}

	[Fact]
	public void AnErrorShowsOnTheLogAndStopsTime()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		host.Frames(30);
		// Logging an error must show the overlay and set Time.timeScale to 0 before any further
		// frame runs.
		UnityEngine.Debug.LogError("boom");
		Transform overlay = host.BootObject.transform.Find("Common_Canvas/Log");
		Assert.True(overlay.gameObject.activeSelf);
		Assert.Contains("boom", overlay.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(0f, Time.timeScale);
	}
}
