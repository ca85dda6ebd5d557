using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the host's part: builds what the game's scene holds (the UI root with its camera and the
/// three nodes, the GameManager object with its managers), opens the main menu, and carries out the
/// user's commands. Tests build the same scene through this code.
/// </summary>
public static class GameScene
{
	public const float FrameTime = 1f / 30;

	public static GameManager Build()
	{
		GameObject root = new GameObject("UI Root");
		root.transform.localScale = Vector3.one * (2f / 960);
		GameObject cameraGO = Child(root, "Camera");
		cameraGO.tag = "MainCamera";
		Camera camera = cameraGO.AddComponent<Camera>();
		camera.orthographicSize = 1;
		cameraGO.AddComponent<UICamera>();

		GameObject managerGO = new GameObject("GameManager");
		managerGO.SetActive(false);
		// The music has a source of its own: AudioManager plays its sounds through one on this object.
		AudioSource music = Child(managerGO, "Music").AddComponent<AudioSource>();
		music.clip = Resources.Load("sound/bgm", typeof(AudioClip)) as AudioClip;
		music.loop = true;
		GameManager manager = managerGO.AddComponent<GameManager>();
		music.volume = manager.volume / 100.0f;
		manager.uiRootNodeGO = Child(root, "UIRootNode");
		manager.uiOterNode = Child(root, "UIOterNode").transform;
		manager.propNode = Child(root, "PropNode").transform;
		manager.gameSource = music;
		manager.cameralll = camera;
		manager.audiolist = cameraGO.AddComponent<AudioListener>();
		manager.LevelDifficulty = new float[] { 0, 50, 100 };
		manager.IsOpenPay = true;
		managerGO.AddComponent<ConfigManager>();
		managerGO.AddComponent<PlayerObject>();
		managerGO.AddComponent<AudioManager>();
		managerGO.SetActive(true);

		EngineHost.Frame(FrameTime);
		Login.Create();
		return manager;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>Carries out one command line; returns what it has to say (empty when nothing).</summary>
	public static string Run(string line)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		string said = "";
		switch (w[0])
		{
			case "wait":
				Wait(Number(w, 1));
				return "";
			case "click":
				said = Input(w, g => UICamera.Click(g));
				break;
			case "press":
				said = Input(w, g => UICamera.Press(g, new Vector3(Number(w, 2), Number(w, 3), 0)));
				break;
			case "release":
				said = Input(w, g => UICamera.Release(g));
				break;
			case "drag":
				said = Input(w, g => UICamera.Drag(g, new Vector2(Number(w, 2), Number(w, 3))));
				break;
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				break;
			case "pause":
				EngineHost.ApplicationPause(true);
				break;
			case "resume":
				EngineHost.ApplicationPause(false);
				break;
			case "show":
				said = UICamera.Describe();
				break;
			case "quit":
				Application.Quit();
				return "";
			default:
				return "commands: wait SECONDS, click PATH, press PATH X Y, release PATH, drag PATH DX DY, key NAME, pause, resume, show, quit\n";
		}
		EngineHost.Frame(FrameTime);
		return said;
	}

	/// <summary>Moves game time on, 30 frames a second.</summary>
	public static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !EngineHost.quitRequested; i--) EngineHost.Frame(FrameTime);
	}

	static float Number(string[] w, int i) { return float.Parse(w[i], CultureInfo.InvariantCulture); }

	static string Input(string[] w, Func<GameObject, bool> deliver)
	{
		GameObject go = w.Length > 1 ? UICamera.Find(w[1]) : null;
		if (go == null) return "no active object " + (w.Length > 1 ? w[1] : "") + "\n";
		return deliver(go) ? "" : w[1] + " takes no input\n";
	}
}
