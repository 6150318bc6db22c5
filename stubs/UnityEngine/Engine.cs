// Stand-in for the Unity engine: the scene loader and the frame loop that run the scripts, driven
// by the example and the tests. A scene is built in code by the builder registered for its number.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public IEnumerator body;
			public int frame;
			public float time;
			public bool endOfFrame;
		}

		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static List<Routine> routines = new List<Routine>();
		static GameObject mouseOver;
		internal static int nextLevel = -1;

		// The input of the next frame: mouse in GUI points (y from the top), a left click, a scroll
		// in pixels, the keys pressed and the text typed into the next text field. All but the
		// mouse last one frame.
		public static Vector2 mouse, scroll;
		public static bool click;
		public static readonly List<string> keys = new List<string>();
		public static string typed;

		public static void Register(int level, Action builder) { scenes[level] = builder; }

		// Builds the scene, then runs the code that each script holds outside its functions (Main).
		public static void Load(int level)
		{
			objects.Clear();
			routines.Clear();
			mouseOver = null;
			scenes[level]();
			foreach (MonoBehaviour script in Scripts()) Send(script, "Main");
		}

		public static void Frame()
		{
			Time.frameCount++;
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour script in scripts)
				if (!script.started) { script.started = true; Send(script, "Start"); }
			foreach (MonoBehaviour script in scripts) Send(script, "Update");
			Resume(false);
			foreach (GameObject g in objects.ToArray())
			{
				Rigidbody body = g.GetComponent<Rigidbody>();
				if (body != null) g.transform.position = g.transform.position + body.velocity * Time.deltaTime;
			}
			MouseOver();
			GUI.Begin();
			foreach (MonoBehaviour script in scripts) Send(script, "OnGUI");
			Resume(true);
			click = false;
			scroll = Vector2.zero;
			keys.Clear();
			typed = null;
			if (nextLevel >= 0) { Load(nextLevel); nextLevel = -1; }
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components)
					if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			return scripts;
		}

		// Calls the script's method of that name, if it has one; an exception is logged, as Unity does.
		static void Send(Component script, string message)
		{
			MethodInfo method = script.GetType().GetMethod(message, Type.EmptyTypes);
			if (method == null) return;
			try { method.Invoke(script, null); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
		}

		// A ray from the main camera along its forward: the first object hit gets OnMouseOver, and
		// the one hit before gets OnMouseExit when that changes.
		static void MouseOver()
		{
			Camera camera = Camera.main;
			RaycastHit hit;
			GameObject over = null;
			if (camera != null && Physics.Raycast(new Ray(camera.transform.position, camera.transform.forward), out hit, float.PositiveInfinity))
				over = hit.collider.gameObject;
			if (mouseOver != null && mouseOver != over)
				foreach (Component c in mouseOver.components) Send(c, "OnMouseExit");
			mouseOver = over;
			if (over != null)
				foreach (Component c in over.components) Send(c, "OnMouseOver");
		}

		// Runs the routine up to its next yield and keeps it while it waits.
		internal static void Run(Routine routine)
		{
			try
			{
				if (!routine.body.MoveNext()) return;
			}
			catch (Exception e)
			{
				Debug.Log(e);
				return;
			}
			object wait = routine.body.Current;
			// A WWW is answered at once, but its routine waits a frame more, as though the answer
			// took a frame to arrive: the scripts' loading texts show for that frame.
			routine.frame = Time.frameCount + (wait is WWW ? 1 : 0);
			routine.time = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).seconds : 0;
			routine.endOfFrame = wait is WaitForEndOfFrame;
			routines.Add(routine);
		}

		// After Update: routines that wait for a later frame (null, a WWW, or seconds that have passed).
		// After OnGUI: routines that wait for the end of the frame.
		static void Resume(bool endOfFrame)
		{
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.endOfFrame != endOfFrame) continue;
				if (!endOfFrame && (routine.frame >= Time.frameCount || Time.time < routine.time)) continue;
				routines.Remove(routine);
				Run(routine);
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static int frameCount;
		public static float time { get { return frameCount * deltaTime; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return new Vector3(Engine.mouse.x, Screen.height - Engine.mouse.y, 0); } }
		public static bool GetKeyDown(string name) { return Engine.keys.Contains(name); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.click; }
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static bool lockCursor;
	}

	public static class Application
	{
		// The scene changes at the end of the frame.
		public static void LoadLevel(int level) { Engine.nextLevel = level; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
