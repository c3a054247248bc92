// Stand-in for the Unity engine's rendering, animation, audio and download classes (not the
// engine, no renderer): plain holders of their values; art is a blank placeholder.
using System;
using System.IO;

namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static FogMode fogMode { get; set; }
		public static Color ambientLight { get; set; }
	}

	public class Texture : Object { public virtual int width { get; set; } public virtual int height { get; set; } }
	public class Texture2D : Texture
	{
		internal byte[] m_bytes;
		public Texture2D(int w, int h) { width = w; height = h; }
		/// <summary>
		/// Only keeps the bytes in this stub: nothing is decoded and width and height stay as
		/// constructed, whereas Unity decodes PNG or JPG data and resizes the texture.
		/// </summary>
		public bool LoadImage(byte[] data) { m_bytes = data; return true; }
		/// <summary>
		/// Hands back the loaded bytes as they came, or an empty array, rather than encoding the
		/// pixels as Unity does.
		/// </summary>
		public byte[] EncodeToPNG() { return m_bytes ?? new byte[0]; }
		public void Apply() { }
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect textureRect { get; private set; }
		public Rect rect { get { return textureRect; } }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100;
		/// <summary>
		/// Always zero-sized in this stub; Unity gives the sprite's extent in world units.
		/// </summary>
		public Bounds bounds { get { return new Bounds(); } }
		internal static Sprite Blank(string name) { return Create(new Texture2D(256, 256) { name = name }, new Rect(0, 0, 256, 256), new Vector2(0.5f, 0.5f)) .Named(name); }
		Sprite Named(string n) { name = n; return this; }
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return Create(t, r, pivot, 100f); }
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu) { return new Sprite { texture = t, textureRect = r, pivot = pivot, pixelsPerUnit = ppu, name = t == null ? "" : t.name }; }
	}
	public struct Bounds { public Vector3 size; public Vector3 center; public Vector3 extents { get { return size / 2; } } }
	public class Shader : Object { public static Shader Find(string n) { return new Shader { name = n }; } }
	public class Material : Object
	{
		public Material(string n) { name = n; }
		public Material(Material m) { name = m.name; color = m.color; }
		public Material(Shader s) { name = s.name; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get; set; } = Color.white;
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		/// <summary>
		/// The property name is ignored in this stub, so every name sets and reads the one color;
		/// Unity keeps each named shader property apart, and SetFloat below stores nothing.
		/// </summary>
		public void SetColor(string n, Color c) { color = c; }
		public Color GetColor(string n) { return color; }
		public void SetFloat(string n, float f) { }
		public void SetTexture(string n, Texture t) { mainTexture = t; }
	}
	public class Renderer : Component
	{
		Material[] m_materials = { new Material("Default") };
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Unity's material getter gives this renderer its own copy of the shared material; here
		/// material and sharedMaterial are the same object.
		/// </summary>
		public Material material { get { return m_materials[0]; } set { m_materials[0] = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value; } }
		public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		/// <summary>
		/// Unity counts a renderer visible only when some camera sees it; here enabled and an
		/// active object suffice.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		internal override Component CloneFor(GameObject go) { Renderer r = (Renderer)base.CloneFor(go); r.m_materials = (Material[])m_materials.Clone(); return r; }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Bounds bounds { get { return new Bounds { size = sprite == null ? Vector3.zero : new Vector3(sprite.rect.width, sprite.rect.height, 0) / sprite.pixelsPerUnit }; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor, Depth, Nothing }
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				// Unity gives null when no camera is tagged MainCamera; this stub instead looks up
				// the object named Main Camera and tags it.
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.tag == "MainCamera") return c;
				GameObject go = GameObject.Find("Main Camera");
				go.tag = "MainCamera";
				return go.GetComponent<Camera>();
			}
		}
		public float orthographicSize { get; set; } = 5;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		/// <summary>Pixels map to world units at 100 to one around the camera (no renderer).</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 d = p - transform.position; return new Vector3(d.x * 100f + Screen.width / 2f, d.y * 100f + Screen.height / 2f, d.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
		public float length;
		internal string m_strName;
		public bool IsName(string n) { return n == m_strName; }
	}
	/// <summary>Each state lasts one second; normalizedTime counts from the last Play.</summary>
	public class Animator : Behaviour
	{
		float m_fStart = Time.time;
		string m_strState = string.Empty;
		readonly System.Collections.Generic.Dictionary<string, object> m_params = new System.Collections.Generic.Dictionary<string, object>();
		public float speed { get; set; } = 1;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { normalizedTime = (Time.time - m_fStart) * speed, length = 1, m_strName = m_strState }; }
		public void Play(string state) { Play(state, 0, 0f); }
		public void Play(string state, int layer) { Play(state, layer, 0f); }
		public void Play(string state, int layer, float t) { m_strState = state; m_fStart = Time.time - t; played?.Invoke(this, state); }
		/// <summary>A state played; the host fires the animation events its clip would hold.</summary>
		public static event Action<Animator, string> played;
		/// <summary>
		/// Triggers stay set here until ResetTrigger, as no transition consumes them the way
		/// Unity's do.
		/// </summary>
		public void SetTrigger(string n) { m_params[n] = true; }
		public void ResetTrigger(string n) { m_params.Remove(n); }
		public void SetBool(string n, bool v) { m_params[n] = v; }
		public bool GetBool(string n) { return m_params.TryGetValue(n, out object v) && (bool)v; }
		public void SetInteger(string n, int v) { m_params[n] = v; }
		public int GetInteger(string n) { return m_params.TryGetValue(n, out object v) ? (int)v : 0; }
		public void SetFloat(string n, float v) { m_params[n] = v; }
		public void Rebind() { m_fStart = Time.time; }
	}
	public class RuntimeAnimatorController : Object { }
	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string n) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}
	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
	}
	public class Font : Object { }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public RenderMode renderMode { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
		public bool overrideSorting { get; set; }
		public float planeDistance { get; set; }
	}
	public class Collider : Component { public bool enabled { get; set; } = true; }
	public class BoxCollider : Collider { }
	public class BoxCollider2D : Collider { }

	public class AssetBundle : Object
	{
		/// <summary>
		/// Loads from Resources rather than from the bundle's contents, and Unload below does
		/// nothing.
		/// </summary>
		public Object LoadAsset(string n, Type t) { return Resources.Load(n, t); }
		public T LoadAsset<T>(string n) where T : Object { return Resources.Load<T>(n); }
		public void Unload(bool all) { }
	}

	/// <summary>Reads a file:// address, or gets an http one on a worker; never done on the frame it is made.</summary>
	public class WWW : IDisposable
	{
		readonly int m_nFrame = Loop.FrameCount;
		readonly System.Threading.Tasks.Task m_task;
		public string url { get; private set; }
		public bool isDone { get { return Loop.FrameCount > m_nFrame && (m_task == null || m_task.IsCompleted); } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public AssetBundle assetBundle { get; set; }
		public Texture2D texture
		{
			get
			{
				if (error != null) return null;
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http"))
			{
				m_task = UnityEngine.Networking.UnityWebRequest.Run(async () =>
				{
					System.Net.Http.HttpResponseMessage r = await UnityEngine.Networking.UnityWebRequest.s_client.GetAsync(url);
					bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) error = "HTTP " + (int)r.StatusCode;
				}, e => error = e.Message);
				return;
			}
			string path = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)).TrimStart('/') : null;
			if (path != null && !Path.IsPathRooted(path)) path = "/" + path;
			if (path != null && File.Exists(path)) bytes = File.ReadAllBytes(path);
			else error = "cannot reach " + url;
		}
		/// <summary>
		/// The version is ignored and nothing is cached; every call fetches anew.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public void Dispose() { }
	}
}
namespace UnityEngine
{
	public class TextMesh : Component { public string text { get; set; } = string.Empty; public float characterSize { get; set; } = 1; public Color color { get; set; } = Color.white; public int fontSize { get; set; } }
}

namespace UnityEngine.Networking
{
	/// <summary>Posts a form over HTTP on a worker; isDone once the answer (or the failure) is in, and not on the frame it is sent.</summary>
	public class UnityWebRequest : IDisposable
	{
		/// <summary>
		/// Requests time out after ten seconds here, while Unity's default timeout of zero means no
		/// limit.
		/// </summary>
		internal static readonly System.Net.Http.HttpClient s_client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly string m_strUrl;
		readonly System.Collections.Generic.Dictionary<string, string> m_form;
		System.Threading.Tasks.Task m_task;
		int m_nFrame;
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();
		public string error { get; private set; }
		public long responseCode { get; private set; }
		public bool isDone { get { return m_task != null && m_task.IsCompleted && Loop.FrameCount > m_nFrame; } }
		public string url { get { return m_strUrl; } }
		UnityWebRequest(string url, System.Collections.Generic.Dictionary<string, string> form) { m_strUrl = url; m_form = form; }
		public static UnityWebRequest Post(string url, WWWForm form) { return new UnityWebRequest(url, form.m_fields); }
		public static UnityWebRequest Get(string url) { return new UnityWebRequest(url, null); }
		static int s_nPending;
		/// <summary>Requests sent and not yet answered; the host waits for them between frames.</summary>
		public static int Pending { get { return s_nPending; } }

		/// <summary>
		/// Runs a request's work on a worker, counted in Pending until it shows as done, so a frame
		/// after the host's wait sees it done; a failure goes to onError.
		/// </summary>
		internal static System.Threading.Tasks.Task Run(Func<System.Threading.Tasks.Task> work, Action<Exception> onError)
		{
			System.Threading.Interlocked.Increment(ref s_nPending);
			System.Threading.Tasks.Task task = System.Threading.Tasks.Task.Run(async () =>
			{
				try { await work(); }
				catch (Exception e) { onError(e); }
			});
			task.ContinueWith(t => System.Threading.Interlocked.Decrement(ref s_nPending), System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
			return task;
		}

		public AsyncOperation SendWebRequest()
		{
			m_nFrame = Loop.FrameCount;
			m_task = Run(async () =>
			{
				System.Net.Http.HttpResponseMessage r = m_form == null ? await s_client.GetAsync(m_strUrl)
					: await s_client.PostAsync(m_strUrl, new System.Net.Http.FormUrlEncodedContent(m_form));
				responseCode = (long)r.StatusCode;
				downloadHandler.text = await r.Content.ReadAsStringAsync();
				if (!r.IsSuccessStatusCode) error = "HTTP " + responseCode;
			}, e => error = e.Message);
			return new WebOperation(this);
		}
		public void Dispose() { }
		class WebOperation : AsyncOperation
		{
			readonly UnityWebRequest m_req;
			public WebOperation(UnityWebRequest r) { m_req = r; }
			internal override bool Done { get { return m_req.isDone; } }
		}
	}
	public class DownloadHandler { public string text { get; internal set; } = string.Empty; }
}

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly System.Collections.Generic.Dictionary<string, string> m_fields = new System.Collections.Generic.Dictionary<string, string>();
		public void AddField(string name, string value) { m_fields[name] = value ?? string.Empty; }
		public void AddField(string name, int value) { m_fields[name] = value.ToString(); }
	}
}
