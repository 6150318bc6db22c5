// The start: does the engine's part and no more. It loads the title scene, then reads one command
// a line from standard input, runs at least one frame for each and prints what is asked.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Engine.Register(0, Scenes.Title);
		Engine.Register(1, Scenes.Island);
		Engine.Load(0);
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null && Run(line, Console.Out)) { }
	}

	// click X Y, mouse X Y, key K, type TEXT, scroll DX DY, wait SECONDS, goto X Y Z, look NAME,
	// screen, world, quit. False for quit.
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		int frames = 1;
		switch (words[0])
		{
			case "quit": return false;
			case "click": Engine.mouse = Point(rest); Engine.click = true; break;
			case "mouse": Engine.mouse = Point(rest); break;
			case "key": Engine.keys.Add(rest); break;
			case "type": Engine.typed = rest; break;
			case "scroll": Engine.scroll = Point(rest); break;
			case "wait": frames = Math.Max(1, (int)Math.Round(Number(rest) / Time.deltaTime)); break;
			case "goto":
				string[] xyz = rest.Split(' ');
				Player().position = new Vector3(Number(xyz[0]), Number(xyz[1]), Number(xyz[2]));
				break;
			case "look":
				GameObject target = Engine.objects.Find(g => g.name == rest);
				if (target == null) { output.WriteLine("no object named " + rest); return true; }
				Vector3 direction = target.transform.position - Camera.main.transform.position;
				Player().rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
				Camera.main.transform.rotation = Quaternion.LookRotation(direction);
				break;
			case "screen": case "world": break;
			default: output.WriteLine("unknown command: " + line); return true;
		}
		for (int i = 0; i < frames; i++) Engine.Frame();
		if (words[0] == "screen") foreach (GUI.Call call in GUI.calls) output.WriteLine(call);
		if (words[0] == "world") foreach (GameObject g in Engine.objects) output.WriteLine(Describe(g));
		return true;
	}

	static Transform Player() { return GameObject.FindGameObjectWithTag("Player").transform; }

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static Vector2 Point(string text)
	{
		string[] xy = text.Split(' ');
		return new Vector2(Number(xy[0]), Number(xy[1]));
	}

	static string Describe(GameObject g)
	{
		string text = g.name + " " + g.transform.position;
		Renderer renderer = g.GetComponent<Renderer>();
		if (renderer != null) text += " colour=" + renderer.material.color + " texture=" + renderer.material.mainTexture;
		TextMesh mesh = g.GetComponent<TextMesh>();
		if (mesh != null) text += " text=\"" + mesh.text.Replace("\n", "|") + "\"";
		AudioSource audio = g.GetComponent<AudioSource>();
		if (audio != null && audio.played != null) text += " sound=" + audio.played.name;
		return text;
	}
}
