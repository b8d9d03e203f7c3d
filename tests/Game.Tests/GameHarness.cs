using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as the start joins it: the server stand-in on a free port, a fresh GAME_DATA,
/// the start's scene builders, frames ticked with a fixed game-time step.
/// </summary>
public sealed class GameHarness : IDisposable
{
	static readonly HttpClient http = new HttpClient();
	readonly Process server;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	public readonly string Url;
	public readonly string DataDir;

	public GameHarness(string serverFlags = "", string dataDir = null)
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		Url = "http://127.0.0.1:" + port;
		string root = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(root, "stubs", "server")))
		{
			root = Path.GetDirectoryName(root.TrimEnd('/'));
		}
		server = Process.Start(new ProcessStartInfo("node", "server.js " + port + " " + serverFlags)
		{
			WorkingDirectory = Path.Combine(root, "stubs", "server"),
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		});
		server.OutputDataReceived += (s, e) => { };
		server.BeginOutputReadLine();
		server.BeginErrorReadLine();
		DataDir = dataDir ?? Directory.CreateTempSubdirectory("gamedata").FullName;
		Environment.SetEnvironmentVariable("GAME_SERVER", Url);
		Environment.SetEnvironmentVariable("GAME_DATA", DataDir);
		for (int i = 0; i < 100 && !answers(); i++)
		{
			Thread.Sleep(100);
		}
		Console.SetOut(TextWriter.Synchronized(output));
		Restart();
		EngineHost.FixedStep = 0.1f;
	}

	/// <summary>A new guest on the dashboard: signed in (the tutorial skipped), the first load's banner closed, the match lists in.</summary>
	public static GameHarness Dashboard(string teamName)
	{
		var game = new GameHarness();
		game.Load("SCN_Loading_Code");
		game.SignIn(teamName);
		game.CloseBanner();
		return game;
	}

	bool answers()
	{
		try { return http.GetAsync(Url + "/_log").Result.IsSuccessStatusCode; }
		catch (Exception) { return false; }
	}

	/// <summary>What the program printed so far (Debug.Log and the player's output).</summary>
	public string Output { get { return output.ToString(); } }

	public void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		EngineHost.Frame();
	}

	/// <summary>Loads the landing scene and waits until the server knows the device and the login panel is up.</summary>
	public void Start()
	{
		Load("SCN_Loading_Code");
		Assert.True(TickUntil(() => Received("init_user") >= 1 && Active("m_LoginPanel")));
	}

	/// <summary>Starts the program again against the same server: with the same saved data, or a fresh GAME_DATA (another device).</summary>
	public void Restart(bool newDevice = false)
	{
		EngineHost.Reset();
		AppManager.Instance.AppData = null;
		Player.RegisterScenes();
		if (newDevice) Environment.SetEnvironmentVariable("GAME_DATA", Directory.CreateTempSubdirectory("gamedata").FullName);
	}

	/// <summary>Ticks frames until the condition holds; false after the wall-clock bound.</summary>
	public bool TickUntil(Func<bool> condition, double seconds = 30)
	{
		var clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds)
		{
			EngineHost.Frame();
			if (condition())
			{
				return true;
			}
			Thread.Sleep(2);
		}
		return false;
	}

	/// <summary>Ticks frames for this much game time.</summary>
	public void Wait(float gameSeconds)
	{
		float end = Time.time + gameSeconds;
		TickUntil(() => Time.time >= end);
	}

	public void Run(string command)
	{
		Player.Run(command);
		EngineHost.Frame();
	}

	/// <summary>The first live, active component of this type.</summary>
	public static T Live<T>() where T : class
	{
		foreach (GameObject root in EngineHost.Roots)
		{
			foreach (T c in root.GetComponentsInChildren<T>())
			{
				if (((Component)(object)c).gameObject.activeInHierarchy) return c;
			}
		}
		return null;
	}

	public static bool Active(string name)
	{
		return EngineHost.FindActive(name) != null;
	}

	public static T Find<T>(string name) where T : Component
	{
		GameObject go = EngineHost.FindActive(name);
		return go != null ? go.GetComponent<T>() : null;
	}

	/// <summary>Signs in a new guest on the landing screen (team name, avatar, daily reward, the tutorial skipped) until the dashboard is up.</summary>
	public void SignIn(string teamName)
	{
		Assert.True(TickUntil(() => Active("m_LoginPanel")));
		Run("click m_BGuest");
		Assert.True(TickUntil(() => Active("m_TeamNamePanel")));
		Run("type m_TeamNameInput " + teamName);
		Run("click m_BTeamNameSubmit");
		Assert.True(TickUntil(() => Active("m_SelectAvatarScreen(Clone)")));
		Wait(0.5f);
		Run("click m_SelectAvatarScreen(Clone)/m_BSubmit");
		Assert.True(TickUntil(() => Active("m_DailyReward(Clone)")));
		Wait(0.5f);
		ClaimAndSkip();
	}

	/// <summary>From the daily reward: claims day 1 and skips a new player's tutorial until the dashboard is up.</summary>
	public void ClaimAndSkip()
	{
		Run("click m_DailyReward(Clone)/m_RewardButtonList0");
		Assert.True(TickUntil(() => Active("Dashboard1(Clone)/m_Skip")));
		Wait(0.3f);
		Run("click Dashboard1(Clone)/m_Skip");
		Assert.True(TickUntil(() => Live<DashboardScreen>() != null && Live<TutorialScreen>() == null));
	}

	/// <summary>Closes the first load's banner and waits until the match lists are in.</summary>
	public void CloseBanner()
	{
		Assert.True(TickUntil(() => Active("m_BannerScreen(Clone)")));
		Run("click m_BannerScreen(Clone)/m_BClose");
		Assert.True(TickUntil(() => !Active("m_BannerScreen(Clone)") && Received("list_match") > 0 && Received("count_match") > 0));
		Wait(1);
	}

	/// <summary>The text a label shows, or null while it is not up.</summary>
	public static string Text(string path)
	{
		Text t = Find<Text>(path);
		return t != null ? t.text : null;
	}

	/// <summary>Every Socket.IO event the server stand-in received so far.</summary>
	public JsonArray ServerLog()
	{
		return JsonNode.Parse(http.GetStringAsync(Url + "/_log").Result).AsArray();
	}

	public int Received(string eventName)
	{
		int count = 0;
		foreach (JsonNode e in ServerLog())
		{
			if ((string)e["event"] == eventName) count++;
		}
		return count;
	}

	/// <summary>The data of the last such event the server stand-in received, or null.</summary>
	public JsonNode LastSent(string eventName)
	{
		return ServerLog().LastOrDefault(e => (string)e["event"] == eventName)?["data"];
	}

	public JsonNode State()
	{
		return JsonNode.Parse(http.GetStringAsync(Url + "/_state").Result);
	}

	/// <summary>My player's id: the one socket's uuid on the server stand-in.</summary>
	public string MyId()
	{
		return (string)State()["sockets"][0]["uuid"];
	}

	/// <summary>A player as the server stand-in holds it; Me() is mine.</summary>
	public JsonNode User(string uuid)
	{
		return State()["users"].AsArray().FirstOrDefault(u => (string)u["uuid"] == uuid);
	}

	public JsonNode Me()
	{
		return User(MyId());
	}

	public void Post(string path, string json)
	{
		http.PostAsync(Url + path, new StringContent(json, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Console.SetOut(console);
		try { server.Kill(); server.WaitForExit(2000); } catch (Exception) { }
	}
}
