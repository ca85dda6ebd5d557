using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a fresh scene built by the player's own code, on empty saved progress in a file
/// of its own; a script error logged during the test fails it.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
	protected GameManager manager;

	protected GameTest()
	{
		Console.SetOut(log);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Restart();
	}

	/// <summary>A new start of the player on the progress saved so far.</summary>
	protected void Restart()
	{
		EngineHost.Reset();
		PlayerPrefs.Reload();
		Resources.UnloadUnusedAssets();
		UnityEngine.Random.seed = 7;
		CmBillingAndroid.Instance.answerPaid = false;
		manager = GameScene.Build();
	}

	protected string Run(string command) { return GameScene.Run(command); }
	protected void Wait(float seconds) { GameScene.Wait(seconds); }
	protected string Show() { return UICamera.Describe(); }
	protected GameObject Find(string path) { return UICamera.Find(path); }

	public void Dispose()
	{
		EngineHost.Reset();
		File.Delete(prefs);
		Assert.DoesNotContain("ERROR", log.ToString());
	}
}
