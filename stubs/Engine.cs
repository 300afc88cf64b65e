// Stand-in for the Unity engine's services: time, input, physics picking, cameras, rendering assets,
// animation, particles, audio, Resources, PlayerPrefs, Application, Screen, Debug, GUI and fog. It keeps
// only the state that the game reads back; nothing is drawn, and the speaker prints what it plays.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float frameTime = 1f / 60f;
		public static float time;
		public static float deltaTime { get { return frameTime * timeScale; } }
	}

	public enum KeyCode { None, Escape, UpArrow, DownArrow, Alpha0, Alpha1, Alpha2, Alpha3, Return, Space }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the player between frames.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool[] s_bButton = new bool[3];
		public static bool[] s_bButtonDown = new bool[3];
		public static bool[] s_bButtonUp = new bool[3];
		public static KeyCode s_Key = KeyCode.None;
		// The object under the finger, which Physics.Raycast reports.
		public static GameObject s_FingerObject;
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool GetMouseButton(int button) { return s_bButton[button]; }
		public static bool GetMouseButtonDown(int button) { return s_bButtonDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_bButtonUp[button]; }
		public static bool GetKeyDown(KeyCode key) { return s_Key == key; }
		public static bool GetKey(KeyCode key) { return s_Key == key; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		// There is no geometry: a ray hits the object under the finger when its layer is in the mask,
		// else it goes on to an object in the mask that stands at the same x and z (a unit's tile).
		// An object's layer is its own, else the one its name's prefix says (as the prefabs set it).
		public static Dictionary<string, int> s_NameLayers = new Dictionary<string, int>();
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			GameObject go = Input.s_FingerObject;
			if (go == null || !go.activeInHierarchy) return false;
			if ((layerMask & (1 << LayerOf(go))) == 0) go = Below(go.transform.position, layerMask);
			if (go == null) return false;
			hit.collider = go.GetComponent<Collider>();
			hit.point = go.transform.position;
			return true;
		}
		static GameObject Below(Vector3 p, int layerMask)
		{
			foreach (GameObject o in GameObject.All())
			{
				Vector3 q = o.transform.position;
				if (o.activeInHierarchy && (layerMask & (1 << LayerOf(o))) != 0 && Mathf.Abs(q.x - p.x) < 0.001f && Mathf.Abs(q.z - p.z) < 0.001f) return o;
			}
			return null;
		}
		public static int LayerOf(GameObject go)
		{
			if (go.layer != 0) return go.layer;
			foreach (KeyValuePair<string, int> kv in s_NameLayers)
				if (go.name.StartsWith(kv.Key)) return kv.Value;
			return 0;
		}
	}

	public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }

	// Maps points plainly, without the camera's place or tilt; an orthographic camera, as in Unity, takes a
	// screen pixel for 2 * orthographicSize / Screen.height world units.
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public float fieldOfView = 60f;
		public bool orthographic;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Color backgroundColor;
		public CameraClearFlags clearFlags;
		public static Camera main { get { return GameObject.Find("MainCameraObject").GetComponent<Camera>(); } }
		float UnitsPerPixel { get { return orthographic ? 2f * orthographicSize / Screen.height : 1f; } }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x * UnitsPerPixel, p.y * UnitsPerPixel, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x / UnitsPerPixel, p.y / UnitsPerPixel, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(p, Vector3.forward); }
	}

	public class Texture : Object { }
	public class Texture2D : Texture
	{
	}
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		public Texture mainTexture;
		public Shader shader;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_Material;
		public Material sharedMaterial { get { return material; } set { m_Material = value; } }
		public Material material
		{
			get { if (m_Material == null) m_Material = new Material(); return m_Material; }
			set { m_Material = value; }
		}
	}
	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	// Animation keeps which clip played; it ends at once.
	public class AnimationState
	{
		public float speed = 1f;
	}
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public AnimationState this[string clip]
		{
			get
			{
				AnimationState st;
				if (!m_States.TryGetValue(clip, out st)) m_States[clip] = st = new AnimationState();
				return st;
			}
		}
		public string m_strPlaying;
		public bool isPlaying { get { return false; } }
		public bool Play() { return true; }
		public bool Play(string clip) { m_strPlaying = clip; return true; }
		public void Stop() { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
	}

	public class AudioClip : Object
	{
		public string m_strPath;
	}

	// The stand-in speaker: keeps which clip is playing so the game can read it back, and prints a
	// line for each tune it starts, stops or pauses and for each effect it plays.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool m_bPlaying;
		public AudioClip m_LastOneShot;
		public bool isPlaying { get { return m_bPlaying && clip != null; } }
		public void Play() { m_bPlaying = true; Speak("play", clip); }
		public void Stop() { if (isPlaying) Speak("stop", clip); m_bPlaying = false; }
		public void Pause() { if (isPlaying) Speak("pause", clip); m_bPlaying = false; }
		public void PlayOneShot(AudioClip c) { m_LastOneShot = c; Speak("effect", c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
		static void Speak(string what, AudioClip c) { if (c != null) Debug.Log("Sound: " + what + " " + c.m_strPath); }
	}
	public static class AudioListener
	{
		public static float volume = 1f;
	}

	// Blank placeholders, one per path, of the type the path's folder says.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		public static Object Load(string path)
		{
			Object o;
			if (s_Loaded.TryGetValue(path, out o)) return o;
			if (path.StartsWith("sound/")) o = new AudioClip { m_strPath = path };
			else if (path.StartsWith("chara/")) o = new Texture2D();
			else if (path.StartsWith("UnitMaterials/")) o = new Material();
			else
			{
				GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				go.m_bInstance = true;
				go.SetActive(false);
				GameObject.s_All.Remove(go);
				o = go;
			}
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			s_Loaded[path] = o;
			return o;
		}
	}

	// Kept in one file in Application.persistentDataPath, written by Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Data;
		static string FilePath { get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Data
		{
			get
			{
				if (s_Data != null) return s_Data;
				s_Data = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('\t');
						if (i > 0) s_Data[line.Substring(0, i)] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return s_Data;
			}
		}
		public static void Reload() { s_Data = null; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void SetInt(string key, int value) { Data[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Data[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string s;
			int v;
			return Data.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string s;
			float v;
			return Data.TryGetValue(key, out s) && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string s;
			return Data.TryGetValue(key, out s) ? s : defaultValue;
		}
		public static void DeleteAll() { Data.Clear(); }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Data) lines.Add(kv.Key + "\t" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		public static int targetFrameRate;
		public static string persistentDataPath = Directory.GetCurrentDirectory();
		public static bool s_bQuit;
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}
		// The stand-in browser prints the address.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void CaptureScreenshot(string file)
		{
			File.WriteAllBytes(System.IO.Path.Combine(persistentDataPath, file), new byte[0]);
		}
		public static void Quit() { s_bQuit = true; }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum EventType { Repaint, Layout }
	public class Event
	{
		public EventType type;
		public static Event current = new Event();
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class RenderSettings
	{
		public static float fogStartDistance;
		public static float fogEndDistance;
	}
}
