// A plain stand-in of the Unity engine (the host, not rebuilt), not Unity: values, settings,
// PlayerPrefs, UI, the Android activity host and the joystick rig. Only what src/ and example/ use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3 (1, 1, 1);
		public float sqrMagnitude => x * x + y * y + z * z;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
	}

	/// <summary>
	/// Holds the Euler angles, in degrees, that it was made from.
	/// </summary>
	public struct Quaternion {
		Vector3 e;
		public static Quaternion identity => new Quaternion ();
		public static Quaternion Euler (float x, float y, float z) => new Quaternion { e = new Vector3 (x, y, z) };
		public Vector3 eulerAngles => new Vector3 (Wrap (e.x), Wrap (e.y), Wrap (e.z));
		static float Wrap (float angle) => (angle % 360 + 360) % 360;

		// Turns about z, then x, then y, as Unity applies Euler angles.
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Turn (ref v.x, ref v.y, q.e.z);
			Turn (ref v.y, ref v.z, q.e.x);
			Turn (ref v.z, ref v.x, q.e.y);
			return v;
		}

		static void Turn (ref float a, ref float b, float degrees) {
			double r = degrees * Math.PI / 180, c = Math.Cos (r), s = Math.Sin (r);
			float turned = (float)(a * c - b * s);
			b = (float)(a * s + b * c);
			a = turned;
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color (1, 0, 0, 1);
		/// <summary>
		/// Unity's Color.yellow is (1, 0.92, 0.016, 1), not pure yellow as here.
		/// </summary>
		public static Color yellow => new Color (1, 1, 0, 1);
		public static Color green => new Color (0, 1, 0, 1);
		public static Color white => new Color (1, 1, 1, 1);
	}

	public class RectOffset {
		public int left, right;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
		public static void LogErrorFormat (string format, params object[] args) => Console.WriteLine (format, args);
	}

	public static class Random {
		static System.Random random = new System.Random ();
		/// <summary>
		/// NextDouble never gives 1, while Unity's Random.value can.
		/// </summary>
		public static float value => (float)random.NextDouble ();
	}

	public static class Time {
		public static float timeScale = 1, time;
	}

	public static class RenderSettings {
		public static bool fog;
	}

	public enum KeyCode { Escape }

	public static class Input {
		// No keyboard here: no key is ever down.
		public static bool GetKeyDown (KeyCode key) => false;
	}

	public struct LayerMask {
		/// <summary>
		/// Any layer from 6 up gives "" here, while Unity gives the name set for it in the project.
		/// </summary>
		public static string LayerToName (int layer) => layer < 6 ? new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" } [layer] : "";
	}

	public class Mesh : Object {
		Vector3[] v, n;
		public Vector3[] vertices { get => (Vector3[])v?.Clone (); set => v = (Vector3[])value?.Clone (); }
		public Vector3[] normals { get => (Vector3[])n?.Clone (); set => n = (Vector3[])value?.Clone (); }
	}

	public class Sprite : Object { }

	public class AudioSource : Component {
		public bool mute;
		public bool isPlaying { get; private set; }
		public void Play () => isPlaying = true;
	}

	public class WaitForEndOfFrame { }

	public class ContextMenu : Attribute {
		public string menuItem;
		public ContextMenu (string itemName) => menuItem = itemName;
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}

	public class SerializeField : Attribute { }

	/// <summary>
	/// Kept in a small text file in the working folder, read on first use.
	/// </summary>
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;
		static Dictionary<string, int> Prefs => prefs ??= File.Exists (path)
			? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0) => Prefs.TryGetValue (key, out var value) ? value : defaultValue;
		public static void SetInt (string key, int value) => Prefs [key] = value;
		public static void Save () => File.WriteAllLines (path, Prefs.Select (p => p.Key + "=" + p.Value));
		public static void DeleteAll () { Prefs.Clear (); Save (); }
	}

	/// <summary>
	/// The Android activity host: its calls (ads, quit) are only logged.
	/// </summary>
	public class AndroidJavaObject : IDisposable {
		public void Call (string methodName) => Debug.Log ("Android: " + methodName);
		public void Dispose () { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) { }
		/// <summary>
		/// Ignores the field name and returns a new T, where Unity reads that static field from
		/// Java.
		/// </summary>
		public T GetStatic<T> (string fieldName) where T : new() => new T ();
	}
}

namespace UnityEngine.Profiling {
	public static class Profiler {
		public static int maxNumberOfSamplesPerFrame;
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		UnityAction calls;
		public void AddListener (UnityAction call) => calls += call;
		public void Invoke () => calls?.Invoke ();
	}
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Button : MonoBehaviour {
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}

	public class Slider : MonoBehaviour {
		public float value;
	}

	public class GridLayoutGroup : MonoBehaviour {
		public Vector2 spacing;
		public RectOffset padding = new RectOffset ();
	}
}

namespace UnityStandardAssets.CrossPlatformInput {
	/// <summary>
	/// The on-screen joystick rig.
	/// </summary>
	public class MobileControlRig : UnityEngine.MonoBehaviour {
		public void ShowStick (bool show) {
			for (int i = 0; i < transform.childCount; i++)
				transform.GetChild (i).gameObject.SetActive (show);
		}
	}
}
