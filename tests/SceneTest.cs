using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

// The Unity stand-in, PlayerPrefs and the game's statics are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Begins each test from a cleared scene, PlayerPrefs and plug-in calls, by day on Android, in the invariant culture.</summary>
public abstract class SceneTest : IDisposable
{
	protected const string Main = "com.ralnozo.rollerpolar.Main.";
	/// <summary>
	/// A folder of its own for each test, so one test's files are never served to another.
	/// </summary>
	readonly string www = Path.Combine(Path.GetTempPath(), "rollerpolar-" + Guid.NewGuid());
	GamesServer server;

	protected SceneTest()
	{
		Scene.Clear();
		PlayerPrefs.DeleteAll();
		AndroidJavaClass.calls.Clear();
		GameSettings.colourScheme = GameSettings.SCHEME_DAY;
		Application.platform = RuntimePlatform.Android;
		// Reset because a test may set another culture (de-DE), which would otherwise carry over.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
	}

	public void Dispose()
	{
		server?.Dispose();
		if (Directory.Exists(www))
			Directory.Delete(www, true);
	}

	/// <summary>Serves this ad config and games list, and an image, from the games server stand-in.</summary>
	protected void Serve(string config, string games)
	{
		// One folder per host, then the path, as the server looks files up by host and path.
		Write("games.example/dev/rollerpolar/admob_config.xml", config);
		Write("www.games.example/scripts/iosad.xml", games);
		Write("www.games.example/image.png", "blank");
		server = new GamesServer(www);
		HttpClient.DefaultProxy = new WebProxy(server.Address);
	}

	void Write(string path, string text)
	{
		string file = Path.Combine(www, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text);
	}

	/// <summary>The main camera and the game controller, as the scene holds them.</summary>
	protected static GameController Controller()
	{
		new GameObject { tag = "MainCamera" }.AddComponent<Camera>();
		return new GameObject { tag = "GameController" }.AddComponent<GameController>();
	}

	protected static void Frames(int count, float deltaTime = 1f / 60f)
	{
		for (int i = 0; i < count; i++)
			Scene.Step(deltaTime);
	}

	/// <summary>Steps frames while downloads finish, until done (ten seconds at most).</summary>
	protected static void StepUntil(Func<bool> done)
	{
		// 2000 steps with 5 ms sleeps; the sleeps give the background fetches time to run.
		for (int i = 0; i < 2000 && !done(); i++)
		{
			Scene.Step();
			Thread.Sleep(5);
		}
		// Fails the test if the condition never came true in time.
		Assert.True(done());
	}

	protected static int Calls(string call)
	{
		return AndroidJavaClass.calls.FindAll(c => c == Main + call).Count;
	}

	protected static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			action();
		}
		finally
		{
			// Restored in finally, so a throwing action leaves the console as it was.
			Console.SetOut(console);
		}
		return printed.ToString();
	}
}
