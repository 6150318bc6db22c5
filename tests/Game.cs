using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's scenes through the engine stand-in, against the server stand-in.
static class Game
{
	public static string server;

	// Starts the server once on a free port, empties it, points the web at it (or at url) and
	// loads the scene, before its first frame.
	public static void Load(int level, string url = null)
	{
		if (server == null) server = GameServer.Start(new[] { "--urls", "http://127.0.0.1:0" }).Urls.First();
		Environment.SetEnvironmentVariable("WWW_SERVER", url ?? server);
		GameServer.images.Clear();
		GameServer.scores.Clear();
		GameServer.rows.Clear();
		PlayerPrefs.SetString("Player Name", "Tester");
		Engine.Register(0, Scenes.Title);
		Engine.Register(1, Scenes.Island);
		Engine.Load(level);
	}

	public static void Island()
	{
		Load(1);
		Do("wait 0.1");
	}

	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands) Program.Run(command, output);
		return output.ToString();
	}

	public static T Get<T>(string name = "Main Camera") where T : Component
	{
		return Engine.objects.Find(g => g.name == name).GetComponent<T>();
	}

	// The last frame's first GUI call with that style or texture, or whose text starts so.
	public static GUI.Call Drawn(string what)
	{
		return GUI.calls.Find(c => c.style == what || c.texture == what || c.text.StartsWith(what));
	}

	public static bool Shows(string what) { return Drawn(what) != null; }

	// Clicks the middle of what Drawn finds, and runs one more frame to draw what that changed.
	public static void Press(string what)
	{
		Rect r = Drawn(what).rect;
		Do(FormattableString.Invariant($"click {r.x + r.width / 2} {r.y + r.height / 2}"), "screen");
	}

	// Equips the camera, photographs the bird and puts the camera away.
	public static void Shoot(string bird) { Do("look " + bird, "key 2", "click 960 540", "wait 0.1", "key 2"); }
}
