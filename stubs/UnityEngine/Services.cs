// Stand-in for the Unity engine's services that the scripts call: player preferences (kept in
// memory), resources (read from the Resources folder beside the build), ray casts against sphere
// colliders, and the editor's gizmos (which draw nothing here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
		public static string GetString(string key) { return strings.ContainsKey(key) ? strings[key] : ""; }
		public static void SetString(string key, string value) { strings[key] = value; }
	}

	public static class Resources
	{
		// name.xml or name.txt as a TextAsset, name.png as a Texture2D; null when there is none.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string extension in new string[] { ".xml", ".txt" })
				if (File.Exists(file + extension)) return new TextAsset { name = path, text = File.ReadAllText(file + extension) };
			return File.Exists(file + ".png") ? Texture2D.Decode(File.ReadAllBytes(file + ".png"), path) : null;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		// The nearest sphere that the ray enters within maxDistance; one round its origin is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			foreach (GameObject g in Engine.objects)
			{
				Collider sphere = g.GetComponent<Collider>();
				if (sphere == null) continue;
				Vector3 m = ray.origin - g.transform.position;
				float b = Vector3.Dot(m, ray.direction);
				float c = Vector3.Dot(m, m) - sphere.radius * sphere.radius;
				if (c < 0 || b * b < c) continue;
				float distance = -b - (float)Math.Sqrt(b * b - c);
				if (distance < 0 || distance > maxDistance || (hitInfo.collider != null && distance >= hitInfo.distance)) continue;
				hitInfo.collider = sphere;
				hitInfo.distance = distance;
			}
			return hitInfo.collider != null;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
