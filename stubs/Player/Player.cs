// Host example standing in for the Unity player: builds the scenes, runs the frames and reads the player's commands.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
	public static string GameServer
	{
		get { return Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:4567"; }
	}

	/// <summary>
	/// One builder per scene, as the project's scenes hold them (scenes are not written as files).
	/// </summary>
	public static void RegisterScenes()
	{
		EngineHost.RegisterScene("SCN_Loading_Code", () =>
		{
			camera();
			EngineHost.Build("LoadingScreen", "Canvas LoadingScreen\nm_NextScene = SCN_FootballKing");
		});
		EngineHost.RegisterScene("SCN_FootballKing", () =>
		{
			camera();
			EngineHost.Build("MediaManager", "MediaManager");
			EngineHost.Build("FootballKing", "FootballKing\nsocketIOComponent.url = " + GameServer + "\nsocketIOComponent.autoConnect = false\nm_BDownload.parent = m_UpdatePanel");
		});
		EngineHost.RegisterScene("UnitTestMain", () =>
		{
			camera();
			EngineHost.Build("MediaManager", "MediaManager");
			EngineHost.Build("UnitTestMain", "UnitTestMain");
		});
		EngineHost.RegisterScene("TestConnectionMain", () =>
		{
			camera();
			GameObject main = EngineHost.Build("TestConnectionMain", "TestConnectionMain\nsocketIOComponent.url = " + GameServer + "\nsocketIOComponent.autoConnect = false\nsocketIOComponent.ServerStatus = LOCAL"
				+ "\nsocketConnectionScreen: Canvas SocketConnectionScreen\nsocketConnectionScreen.socketIOComponent.autoConnect = false"
				+ "\nsocketConnectionScreen.m_MessagePanel: Text\nsocketConnectionScreen.m_logPanel: Text");
			// The console's layout, found by name and by child: the request template in the input panel,
			// the two inputs and Send in the emit panel, the log rows in their own list beside Clear.
			SocketConnectionScreen screen = main.GetComponentInChildren<SocketConnectionScreen>();
			screen.m_RequesButton.transform.SetParent(screen.m_InputPanel.transform, false);
			child(screen.m_EmitPanel, "INP_Event", typeof(InputField));
			child(screen.m_EmitPanel, "INP_Parameter", typeof(InputField));
			child(child(screen.m_EmitPanel, "BTN_Send", typeof(Button)), "Text", typeof(Text)).GetComponent<Text>().text = "Send";
			child(child(screen.m_OutputPanel, "BTN_Clear", typeof(Button)), "Text", typeof(Text)).GetComponent<Text>().text = "Clear";
			screen.m_logPanel.transform.SetParent(child(screen.m_OutputPanel, "Log").transform, false);
		});
		EngineHost.RegisterScene("TestGAF", () =>
		{
			camera();
			EngineHost.Build("TestGAF", "Canvas TestGAF");
		});
		EngineHost.RegisterScene("OnesignalComponent", () =>
		{
			camera();
			EngineHost.Build("OnesignalComponent", "OnesignalComponent");
		});
		EngineHost.RegisterScene("ProjectManager", () =>
		{
			camera();
			EngineHost.Build("ProjectManager", "ProjectManager");
		});
	}

	static GameObject child(GameObject parent, string name, params Type[] components)
	{
		var go = new GameObject(name);
		go.AddComponent(typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	static void camera()
	{
		GameObject go = EngineHost.Build("Main Camera", "Camera");
		go.tag = "MainCamera";
	}

	public static int Main(string[] args)
	{
		bool exitAtEof = args.Contains("--exit-at-eof");
		string scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "SCN_Loading_Code";
		RegisterScenes();
		var commands = new BlockingCollection<string>();
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				commands.Add(line);
			}
			commands.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		float waitUntil = 0;
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!EngineHost.QuitRequested)
		{
			double frameStart = clock.Elapsed.TotalSeconds;
			EngineHost.Frame();
			string command;
			if (Time.time >= waitUntil && commands.TryTake(out command))
			{
				waitUntil = Run(command, waitUntil);
			}
			else if (exitAtEof && commands.IsCompleted && Time.time >= waitUntil)
			{
				break;
			}
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			double rest = 1.0 / fps - (clock.Elapsed.TotalSeconds - frameStart);
			if (rest > 0)
			{
				Thread.Sleep(TimeSpan.FromSeconds(rest));
			}
		}
		return 0;
	}

	/// <summary>
	/// Runs one command of the player's; returns the game time before which no next command is taken.
	/// </summary>
	public static float Run(string command, float waitUntil = 0)
	{
		string[] parts = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
		{
			return waitUntil;
		}
		string name = parts.Length > 1 ? parts[1] : "";
		string rest = parts.Length > 2 ? parts[2] : "";
		try
		{
			switch (parts[0])
			{
			case "show":
				Console.Write(Show());
				break;
			case "click":
				Button button = find<Button>(name);
				if (button != null)
				{
					if (!button.interactable) Console.WriteLine(name + " is not interactable");
					press(button.gameObject);
				}
				break;
			case "type":
				InputField input = find<InputField>(name);
				if (input != null)
				{
					input.text = rest;
					input.onEndEdit.Invoke(rest);
				}
				break;
			case "toggle":
				Toggle toggle = find<Toggle>(name);
				if (toggle != null)
				{
					press(toggle.gameObject);
				}
				break;
			case "slide":
				Slider slider = find<Slider>(name);
				if (slider != null) slider.value = float.Parse(rest, CultureInfo.InvariantCulture);
				break;
			case "key":
				EngineHost.PressKeys(name.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray());
				break;
			case "tap":
				EngineHost.Tap();
				break;
			case "wait":
				return Time.time + float.Parse(name, CultureInfo.InvariantCulture);
			case "pause":
				EngineHost.Pause(true);
				break;
			case "resume":
				EngineHost.Pause(false);
				break;
			case "quit":
				EngineHost.Quit();
				break;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				break;
			}
		}
		catch (Exception e)
		{
			// A handler's exception is logged, as the engine's event system does, and the player goes on.
			Debug.LogException(e);
		}
		return waitUntil;
	}

	/// <summary>
	/// A tap: pointer down (selects) and click through the event system, as the engine's input does.
	/// </summary>
	static void press(GameObject go)
	{
		var pointer = new PointerEventData(EventSystem.current);
		// Only pointer down and then click are sent, with no pointer up, enter or exit in between,
		// whereas Unity's input module sends pointer up before the click on release; a handler
		// that waits for pointer up gets nothing from a press here.
		ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerDownHandler);
		ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerClickHandler);
	}

	static T find<T>(string name) where T : Component
	{
		// By object name (or path), else by the label it shows (copies of one template share a name).
		GameObject go = EngineHost.FindActive(name) ?? EngineHost.Roots.SelectMany(r => r.GetComponentsInChildren<T>())
			.FirstOrDefault(c => c.gameObject.activeInHierarchy && c.GetComponentInChildren<Text>()?.text == name)?.gameObject;
		T component = go != null ? go.GetComponent<T>() : null;
		if (component == null)
		{
			Console.WriteLine("no active " + typeof(T).Name + " " + name);
		}
		return component;
	}

	/// <summary>
	/// The active objects that hold UI, one line each.
	/// </summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		foreach (GameObject root in EngineHost.Roots.ToList())
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
			{
				GameObject go = t.gameObject;
				Canvas canvas = go.GetComponentInParent<Canvas>();
				if (!go.activeInHierarchy || (canvas != null && !canvas.enabled))
				{
					continue; // a disabled canvas draws nothing under it
				}
				var items = new StringBuilder();
				Text text = go.GetComponent<Text>();
				if (text != null && text.text != "") items.Append(" text=\"" + text.text + "\"");
				InputField input = go.GetComponent<InputField>();
				if (input != null) items.Append(" input=\"" + input.text + "\"");
				Button button = go.GetComponent<Button>();
				if (button != null) items.Append(button.interactable ? " [button]" : " [button, not interactable]");
				Toggle toggle = go.GetComponent<Toggle>();
				if (toggle != null) items.Append(" toggle=" + (toggle.isOn ? "on" : "off"));
				Slider slider = go.GetComponent<Slider>();
				if (slider != null) items.Append(" slider=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
				Image image = go.GetComponent<Image>();
				if (image != null && image.sprite != null) items.Append(" sprite=" + image.sprite.name);
				GAF.Core.GAFMovieClip clip = go.GetComponent<GAF.Core.GAFMovieClip>();
				if (clip != null && clip.isPlaying()) items.Append(" [animation playing]");
				if (items.Length > 0)
				{
					sb.AppendLine(EngineHost.Path(go) + items);
				}
			}
		}
		return sb.ToString();
	}
}
