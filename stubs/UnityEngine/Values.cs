// Stand-in for the Unity engine, not the engine: vectors, time, input, random numbers, saved
// prefs, resources and the application, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public void Normalize()
		{
			float m = magnitude;
			this = m > 1e-5f ? new Vector2(x / m, y / m) : new Vector2(0, 0);
		}
		public override string ToString() => $"({x:0}, {y:0})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		/// <summary>
		/// Prints only x and y, rounded to whole numbers; Unity's Vector3.ToString includes z and
		/// decimals.
		/// </summary>
		public override string ToString() => $"({x:0}, {y:0})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double half = angle * Math.PI / 360;
			var n = axis * (float)(Math.Sin(half) / axis.magnitude);
			return new Quaternion(n.x, n.y, n.z, (float)Math.Cos(half));
		}
		/// <summary>Degrees about z, then x, then y, as Unity turns them.</summary>
		public static Quaternion Euler(Vector3 euler) => AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, Vector3.right) * AngleAxis(euler.z, Vector3.forward);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			var t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit { }

	public class Camera
	{
		public static Camera main { get; } = new Camera();
		/// <summary>
		/// The ray starts at the screen point itself and points along +z; Unity's ScreenPointToRay
		/// projects the point through the camera.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(position, Vector3.forward);
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size; Unity reports the actual screen or window.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class Time
	{
		/// <summary>
		/// Always a sixtieth of a second, matching time's 60 frames per second; in Unity it is the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime => 1f / 60;
		public static float time => Engine.frame / 60f;
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => min >= max ? min : random.Next(min, max);
		/// <summary>
		/// Steps of one millionth of the range with both ends reachable; Unity's float Range is not
		/// limited to such steps.
		/// </summary>
		public static float Range(float min, float max) => min + (float)(random.Next(0, 1000001) / 1000000.0) * (max - min);
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>One finger, fed by the host for one frame at a time; the mouse follows it.</summary>
	public static class Input
	{
		internal static Touch? touch;
		public static Touch[] touches => touch.HasValue ? new[] { touch.Value } : new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static Vector3 mousePosition => touch?.position ?? default;
		/// <summary>
		/// Only button 0 can be down here, driven by the touch; Unity also reports the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && touch?.phase == TouchPhase.Began;
		public static bool GetMouseButtonUp(int button) => button == 0 && touch?.phase == TouchPhase.Ended;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.log.Add(message + "");
			Console.Error.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		/// <summary>There is no browser here: the address is logged.</summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		/// <summary>Enabled behaviours get OnDisable, then the prefs are written.</summary>
		public static void Quit()
		{
			foreach (var b in Engine.behaviours.ToArray())
				if (b.isOn && !b.destroyed)
				{
					b.isOn = false;
					Engine.Send(b, "OnDisable");
				}
			PlayerPrefs.Save();
		}
	}

	/// <summary>Kept in a file in Application.persistentDataPath; each value keeps its type.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string File => Path.Combine(Application.persistentDataPath, "prefs.txt");

		internal static void Load()
		{
			values.Clear();
			if (System.IO.File.Exists(File))
				foreach (var line in System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')))
					values[line[0]] = line[1] == "i" ? int.Parse(line[2]) : (object)line[2];
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
		}
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
	}

	public static class Resources
	{
		/// <summary>The files in Resources/path beside the program, in name order, each named after its file.</summary>
		public static T[] LoadAll<T>(string path) where T : Object, new()
		{
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(folder))
				return new T[0];
			return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
