// Stand-in for the Unity engine's services (not the engine): Application, Screen, Input set by the
// host, Debug to the console, Resources read from a Resources/ folder, PlayerPrefs kept in a file,
// and scene loading handed to the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		static string s_strData;
		/// <summary>From the GAME_DATA_PATH setting (environment), else ./userdata.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_strData == null)
				{
					s_strData = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "userdata");
					Directory.CreateDirectory(s_strData);
				}
				return s_strData;
			}
			// Unity's persistentDataPath has no setter; this stub lets it be set and creates the
			// folder at once.
			set { s_strData = value; Directory.CreateDirectory(value); }
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always LinuxPlayer in this stub, and isEditor and isMobilePlatform always false, whereas
		/// Unity reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static string version { get; set; } = "1.0";
		public static bool runInBackground { get; set; }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Here Quit only logs and sets s_bQuit; Unity's Quit shuts the player down.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); s_bQuit = true; }
		public static bool s_bQuit;
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { SceneManagement.SceneManager.LoadScene(name, SceneManagement.LoadSceneMode.Additive); return new AsyncOperation(); }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
	}
	public enum SystemLanguage { English, Thai }

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static float dpi { get { return 96; } }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public enum KeyCode { None, Escape, Return, Space, Backspace, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Mouse0, Mouse1, LeftShift, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow, F1, F2, F3, F4, F5 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public Vector2 position; public TouchPhase phase; public int fingerId; public Vector2 deltaPosition; }

	/// <summary>Input as the host sets it; keys and buttons set for a frame are cleared after it.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>(), s_keysDown = new HashSet<KeyCode>(), s_keysHeld = new HashSet<KeyCode>();
		static readonly bool[] s_mouseUp = new bool[3], s_mouseDown = new bool[3], s_mouseHeld = new bool[3];
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get; set; }
		/// <summary>
		/// In this stub touches holds default entries and GetTouch ignores its index, giving only
		/// the mouse position with phase Began; Unity returns each finger's real touch.
		/// </summary>
		public static Touch[] touches { get { return new Touch[touchCount]; } }
		public static Touch GetTouch(int i) { return new Touch { position = mousePosition }; }
		public static bool anyKeyDown { get { return s_keysDown.Count > 0 || s_mouseDown.Any(b => b); } }
		public static bool multiTouchEnabled { get; set; }

		/// <summary>
		/// PressKey marks a key down and up in the same frame and never adds it to s_keysHeld, so
		/// GetKey stays false; in Unity down and up come in separate frames with GetKey true
		/// between.
		/// </summary>
		public static void PressKey(KeyCode k) { s_keysDown.Add(k); s_keysUp.Add(k); }
		/// <summary>A press held until Release, a frame or more later, as a tap is.</summary>
		public static void Press(int button) { s_mouseDown[button] = true; s_mouseHeld[button] = true; }
		public static void Release(int button) { s_mouseUp[button] = true; s_mouseHeld[button] = false; }
		public static bool GetKeyUp(KeyCode k) { return s_keysUp.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return s_keysDown.Contains(k); }
		public static bool GetKey(KeyCode k) { return s_keysHeld.Contains(k); }
		public static bool GetMouseButtonUp(int b) { return s_mouseUp[b]; }
		public static bool GetMouseButtonDown(int b) { return s_mouseDown[b]; }
		public static bool GetMouseButton(int b) { return s_mouseHeld[b]; }
		/// <summary>
		/// Always 0 in this stub, whatever the axis; Unity reads the named axis from the input
		/// settings.
		/// </summary>
		public static float GetAxis(string n) { return 0f; }
		internal static void EndFrame()
		{
			s_keysUp.Clear(); s_keysDown.Clear();
			for (int i = 0; i < 3; i++) { s_mouseUp[i] = false; s_mouseDown[i] = false; }
			touchCount = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object o) { Console.WriteLine(o); }
		public static void Log(object o, Object context) { Log(o); }
		public static void LogWarning(object o) { Console.WriteLine("Warning: " + o); }
		public static void LogWarning(object o, Object context) { LogWarning(o); }
		public static void LogError(object o) { Console.WriteLine("Error: " + o); }
		public static void LogError(object o, Object context) { LogError(o); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
		public static void LogFormat(string f, params object[] a) { Log(string.Format(f, a)); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void Break() { }
		public static bool isDebugBuild { get { return true; } }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset(string text) { m_bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		public TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return m_bytes; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>
	/// Text assets are read from the Resources/ folder beside the program; prefabs, sprites and
	/// other art are not shipped, so those come back as blank placeholders named after the path.
	/// </summary>
	public static class Resources
	{
		public static string s_strRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

		static string TextFile(string path)
		{
			foreach (string ext in new[] { ".json", ".txt", ".bytes", ".xml", ".csv", "" })
			{
				string f = Path.Combine(s_strRoot, path + ext);
				if (File.Exists(f)) return f;
			}
			return null;
		}

		public static Object Load(string path, Type t)
		{
			if (t == typeof(TextAsset))
			{
				string f = TextFile(path);
				return f == null ? null : new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
			}
			string leaf = Path.GetFileName(path);
			if (t == typeof(Sprite)) return Sprite.Blank(leaf);
			if (t == typeof(Texture2D) || t == typeof(Texture)) return new Texture2D(2, 2) { name = leaf };
			if (t == typeof(Material)) return new Material(leaf);
			if (t == typeof(Font)) return new Font { name = leaf };
			if (t == typeof(AudioClip)) return new AudioClip { name = leaf };
			if (typeof(Component).IsAssignableFrom(t)) return ((GameObject)Load(path, typeof(GameObject))).GetComponent(t);
			if (t == typeof(GameObject) || t == typeof(Object))
			{
				if (TextFile(path) != null && t == typeof(Object)) return Load(path, typeof(TextAsset));
				if (!s_prefabs.TryGetValue(path, out GameObject go) || go == null)
					s_prefabs[path] = go = new GameObject(leaf, false);
				return go;
			}
			return null;
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// LoadAll here returns at most the one asset at path itself, while Unity loads every asset
		/// of that type in the folder path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { T one = Load<T>(path); return one == null ? new T[0] : new[] { one }; }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type t) { return new ResourceRequest { asset = Load(path, t) }; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object o) { }
	}

	/// <summary>Kept in playerprefs.json under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int i = line.IndexOf('\t');
							if (i > 0) s_values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return s_values;
			}
		}
		/// <summary>Forgets what was read, so the next call reads the file again (a new run).</summary>
		public static void Reload() { s_values = null; }
		public static void Save() { File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value))); }
		/// <summary>
		/// Every Set writes the whole file at once; Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void Set(string k, string v) { Values[k] = v; Save(); }
		public static bool HasKey(string k) { return Values.ContainsKey(k); }
		public static void DeleteKey(string k) { if (Values.Remove(k)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string k, int v) { Set(k, v.ToString()); }
		public static void SetFloat(string k, float v) { Set(k, v.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string k, string v) { Set(k, v ?? string.Empty); }
		public static int GetInt(string k, int d = 0) { return Values.TryGetValue(k, out string v) && int.TryParse(v, out int r) ? r : d; }
		public static float GetFloat(string k, float d = 0) { return Values.TryGetValue(k, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float r) ? r : d; }
		public static string GetString(string k, string d = "") { return Values.TryGetValue(k, out string v) ? v : d; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return name != null; } }
	}

	/// <summary>Loading a scene clears the old one and tells the host (sceneLoaded), which makes its script object.</summary>
	public static class SceneManager
	{
		static Scene s_active = new Scene { name = string.Empty };
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() { return s_active; }
		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode)
		{
			// This stub clears and switches the scene within the call and raises sceneLoaded at
			// once; Unity's LoadScene completes in the next frame.
			if (mode == LoadSceneMode.Single) { Loop.ClearScene(); s_active = new Scene { name = name }; Time.LevelLoaded(); }
			sceneLoaded?.Invoke(new Scene { name = name }, mode);
		}
		public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return new AsyncOperation(); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) { LoadScene(name, mode); return new AsyncOperation(); }
		public static AsyncOperation UnloadSceneAsync(string name) { return new AsyncOperation(); }
	}
}
