// The game's two scenes, built in code as Unity would load them from the scene files: scene 0, the
// title, and scene 1, the island. The art is blank placeholders named after the fields they fill.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Program registers Title as scene 0 and Island as scene 1; the builders only create objects and
/// set fields, and the engine runs the scripts afterwards.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// One bird is built per entry, and its BirdControl.birdName takes the entry.
	/// </summary>
	public static readonly string[] birds = { "Eastern Bluebird", "American Robin", "Northern Cardinal" };
	/// <summary>
	/// One kiosk is built per entry; the fourth goal names no bird that Island builds.
	/// </summary>
	public static readonly string[] kioskGoals = { "Eastern Bluebird", "American Robin", "Northern Cardinal", "Blue Jay" };

	public static void Title()
	{
		GameObject title = new GameObject("Title");
		title.AddComponent<AudioSource>();
		TitleScreen screen = Add<TitleScreen>(title);
		// Add has already put a 512 by 512 blank in this field, so this wider texture replaces it.
		screen.scrollTexture = new Texture2D(3200, 600) { name = "scrollTexture" };
		screen.startScroll = true;
		screen.audioSet = new AudioClip[4];
		for (int i = 0; i < 4; i++) screen.audioSet[i] = new AudioClip { name = "slide" + (i + 1) };
	}

	// The player stands in the middle of the island, facing north; the birds fly 30 units north of
	// it and the kiosks stand 20 units south.
	public static void Island()
	{
		// Program's goto and look commands find the player by this Player tag.
		GameObject player = Make("Player", "Player", new Vector3(800, 100, 700), null);
		Add<RespawnControl>(player);
		// The camera sits 1.7 units above the player and is parented to it.
		GameObject camera = Make("Main Camera", "MainCamera", new Vector3(800, 101.7f, 700), player.transform);
		camera.AddComponent<Camera>();
		// The scripts share the camera object because InputControl reaches PlayerState,
		// PhotoControl, GalleryViewer and PlayerLogControl through GetComponent on its own object.
		Add<PlayerState>(camera).uploadData = true;
		Add<PhotoControl>(camera).reticules = Blanks("reticule", 3);
		Add<PhotoUploader>(camera);
		Add<GuideGUI>(camera);
		Add<GoalControl>(camera);
		Add<XMLReader>(camera);
		Add<PlayerLogControl>(camera);
		Add<GalleryViewer>(camera);
		Add<CompassControl>(camera).compassSet = Blanks("compassSet", 8);
		Add<InputControl>(camera);

		for (int i = 0; i < birds.Length; i++)
		{
			// Bird i starts at x = 790 + 10i, so at x 790, 800 and 810.
			Vector3 start = new Vector3(790 + 10 * i, 102, 730);
			GameObject bird = Make("Bird" + i, "Untagged", start, null);
			BirdControl control = Add<BirdControl>(bird);
			control.birdName = birds[i];
			// The points lie at offsets (4,0,0), (4,-1,4) and (0,1,4) from the start; only the
			// middle one is tagged Waypoint-Land.
			control.waypointSet = new GameObject[] {
				Make("Bird" + i + "Waypoint0", "Waypoint", start + new Vector3(4, 0, 0), null),
				Make("Bird" + i + "Land", "Waypoint-Land", start + new Vector3(4, -1, 4), null),
				Make("Bird" + i + "Waypoint1", "Waypoint", start + new Vector3(0, 1, 4), null) };
			control.birdObj = Make("Bird" + i + "Body", "Untagged", start, bird.transform);
			control.birdObj.AddComponent<Animation>();
			bird.AddComponent<Rigidbody>();
			bird.AddComponent<Collider>().radius = 1;
			bird.AddComponent<AudioSource>().clip = new AudioClip { name = birds[i] + " song" };
		}

		for (int k = 0; k < kioskGoals.Length; k++)
		{
			// Kiosk k stands at x = 770 + 20k, so at x 770, 790, 810 and 830.
			Vector3 place = new Vector3(770 + 20 * k, 100, 680);
			GameObject kiosk = Make("Kiosk" + k, "Kiosk", place, null);
			GameObject image = Make("Kiosk" + k + "Image", "Untagged", place + new Vector3(-1, 2, 0), kiosk.transform);
			image.AddComponent<Renderer>();
			image.AddComponent<Collider>();
			Add<KioskImageControl>(image);
			GameObject button = Make("Kiosk" + k + "Button", "Untagged", place + new Vector3(1, 1, 0), kiosk.transform);
			button.AddComponent<Renderer>();
			button.AddComponent<Collider>();
			Add<KioskButtonControl>(button);
			KioskControl control = Add<KioskControl>(kiosk);
			control.kioskNum = k;
			control.kioskGoal = kioskGoals[k];
			control.kioskMarkers = new GameObject[4];
			for (int m = 0; m < 4; m++)
			{
				// The four markers sit 3 units up, at x offsets m - 1.5: -1.5, -0.5, 0.5 and 1.5.
				control.kioskMarkers[m] = Make("Kiosk" + k + "Marker" + m, "Untagged", place + new Vector3(m - 1.5f, 3, 0), kiosk.transform);
				control.kioskMarkers[m].AddComponent<Renderer>();
			}
			GameObject score = Make("Kiosk" + k + "Score", "Untagged", place + new Vector3(0, 4, 0), kiosk.transform);
			score.AddComponent<TextMesh>();
			// HighScoreControl goes on the kiosk itself, where JudgeGUI finds it with
			// GetComponent.
			Add<HighScoreControl>(kiosk).scoreObject = score;
		}
	}

	static GameObject Make(string name, string tag, Vector3 position, Transform parent)
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.transform.position = position;
		g.transform.parent = parent;
		return g;
	}

	// Adds the script with a blank placeholder in each Texture2D and GUIStyle field that it leaves empty.
	static T Add<T>(GameObject g) where T : Component, new()
	{
		T script = g.AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			// A field the script already set keeps its value; only public fields are visited, and
			// fields of other types are left alone.
			if (field.GetValue(script) != null) continue;
			if (field.FieldType == typeof(Texture2D)) field.SetValue(script, new Texture2D(512, 512) { name = field.Name });
			if (field.FieldType == typeof(GUIStyle)) field.SetValue(script, new GUIStyle { name = field.Name });
		}
		return script;
	}

	static Texture2D[] Blanks(string name, int count)
	{
		Texture2D[] textures = new Texture2D[count];
		// Blanks("reticule", 3) gives textures named reticule0, reticule1 and reticule2.
		for (int i = 0; i < count; i++) textures[i] = new Texture2D(512, 512) { name = name + i };
		return textures;
	}
}
