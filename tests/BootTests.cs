// Tests through the game's own classes, joined as the host joins them (host/Program.cs).
using System;
using System.IO;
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
