// Stand-in for the Unity engine, not the engine: plain values, assets, components and services
// with only the members that src/ calls (see shared/STAND-IN.md). Images are decoded by StbImageSharp.
using StbImageSharp;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one => new Vector3(1, 1, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Rect(Rect source) : this(source.x, source.y, source.width, source.height)
		{
		}

		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	public static class Mathf
	{
		// Degrees to radians: the float nearest to pi / 180.
		public const float Deg2Rad = 0.0174532924F;

		public static float Tan(float f) => MathF.Tan(f);

		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 600;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool mouseDown;
		internal static readonly List<Touch> touches = new List<Touch>();

		public static int touchCount => touches.Count;

		public static Touch GetTouch(int index) => touches[index];

		/// <summary>
		/// Only the left button is known here, and any other button number gives false, whereas
		/// Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

		internal static void Clear()
		{
			mouseDown = false;
			touches.Clear();
		}
	}

	public class GUISkin : Object
	{
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = new Color(1, 1, 1, 1);
		public static int depth;
		/// <summary>What Box drew this frame, for a caller to read.</summary>
		public static readonly List<(Rect position, string text, Texture image, Color color)> boxes = new List<(Rect, string, Texture, Color)>();

		// GUI rectangles count y from the top of the screen, mouse positions from the bottom.
		public static bool Button(Rect position, string text) => Input.mouseDown && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));

		public static void Box(Rect position, string text) => boxes.Add((position, text, null, color));

		public static void Box(Rect position, Texture image) => boxes.Add((position, null, image, color));
	}

	public static class Application
	{
		public static bool isPlaying => true;
		public static bool isEditor => false;
		/// <summary>A setting: the folder that holds Resources/.</summary>
		public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
		public static string loadedLevelName;

		public static void LoadLevel(string name)
		{
			// This only records and logs the name. Unlike Unity, it loads no scene and destroys
			// nothing, so the current scripts keep running.
			loadedLevelName = name;
			Debug.Log("Application.LoadLevel: " + name);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this process, whereas Unity's PlayerPrefs are saved
		/// between runs.
		/// </summary>
		static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static bool HasKey(string key) => prefs.ContainsKey(key);

		public static string GetString(string key) => prefs.GetValueOrDefault(key, string.Empty);

		public static void SetString(string key, string value) => prefs[key] = value;

		public static void DeleteAll() => prefs.Clear();
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// y counts from the bottom; coordinates out of range are clamped to the edge.
		int Index(int x, int y) => Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);

		public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;

		public Color GetPixel(int x, int y) => pixels[Index(x, y)];

		// Uploads to the graphics card in the engine; there is none here, and the pixels are already set.
		public void Apply()
		{
		}

		internal static Texture2D FromPng(string file)
		{
			ImageResult img = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
			Texture2D t = new Texture2D(img.Width, img.Height);
			for (int y = 0; y < img.Height; y++)
				for (int x = 0; x < img.Width; x++)
				{
					int i = ((img.Height - 1 - y) * img.Width + x) * 4;
					t.SetPixel(x, y, new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f));
				}
			return t;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		/// <summary>
		/// The text of the .mat file is ignored, unlike Unity, where the string is shader source. A
		/// loaded material starts with no texture, offset zero and scale one.
		/// </summary>
		public Material(string contents)
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }

		internal TextAsset(string text)
		{
			this.text = text;
		}
	}

	public class AudioClip : Object
	{
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>
		/// The file type is picked from the requested type alone, so Load("subtitles/english",
		/// typeof(TextAsset)) reads Resources/subtitles/english.txt. Unity finds an asset by its
		/// path with no such rule.
		/// </summary>
		static string Extension(Type type) => type == typeof(Texture2D) ? ".png" : type == typeof(Material) ? ".mat" : ".txt";

		// The same file gives the same asset each time, as the engine's assets do.
		static Object LoadFile(string file, Type type)
		{
			if (!loaded.TryGetValue(file, out Object asset))
			{
				asset = type == typeof(Texture2D) ? Texture2D.FromPng(file) : type == typeof(Material) ? new Material(File.ReadAllText(file)) : new TextAsset(File.ReadAllText(file));
				asset.name = Path.GetFileNameWithoutExtension(file);
				loaded[file] = asset;
			}
			return asset;
		}

		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path + Extension(type));
			return File.Exists(file) ? LoadFile(file, type) : null;
		}

		public static Object[] LoadAll(string path, Type type)
		{
			string folder = Path.Combine(Application.dataPath, "Resources", path);
			if (!Directory.Exists(folder))
				return new Object[0];
			return Directory.GetFiles(folder, "*" + Extension(type)).OrderBy(f => f, StringComparer.Ordinal).Select(f => LoadFile(f, type)).ToArray();
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized]
		Material own;

		// The first use gives this object its own copy, which becomes its shared material.
		public Material material
		{
			get
			{
				if (sharedMaterial != null && own != sharedMaterial)
					sharedMaterial = own = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
				return sharedMaterial;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public class AudioSource : Behaviour
	{
		float level = 1;
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }

		public float volume
		{
			get => level;
			set => level = Mathf.Clamp(value, 0f, 1f);
		}

		/// <summary>
		/// This only sets the flag, and isPlaying stays true until Stop, whereas Unity clears it
		/// when a clip without loop ends.
		/// </summary>
		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;
	}

	public class Animation : Behaviour
	{
		string playing;

		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}

		public bool IsPlaying(string animation) => playing == animation;
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float aspect => (float)Screen.width / Screen.height;

		public static Camera main => PlayerLoop.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => (Camera)g.GetComponent(typeof(Camera))).FirstOrDefault(c => c != null);

		// The camera looks along +z with no rotation.
		public Ray ScreenPointToRay(Vector3 p)
		{
			float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
			if (orthographic)
				return new Ray(transform.position + new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0), transform.forward);
			float h = Mathf.Tan(fieldOfView * MathF.PI / 360);
			// The direction stays unnormalized as (nx * h * aspect, ny * h, 1), where Unity gives
			// a unit vector. Physics here divides by its z, so the length does not change a hit.
			return new Ray(transform.position, new Vector3(nx * h * aspect, ny * h, 1));
		}
	}

	public static class Physics
	{
		// Each active object with a renderer is a 10 x 10 quad in its local x-y plane; nearest first.
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<(float t, RaycastHit hit)> hits = new List<(float, RaycastHit)>();
			foreach (GameObject g in PlayerLoop.objects.Where(g => g.activeInHierarchy && g.renderer))
			{
				float t = (g.transform.position.z - ray.origin.z) / ray.direction.z;
				Vector3 p = ray.origin + ray.direction * t;
				Vector3 local = g.transform.worldToLocalMatrix.MultiplyPoint(p);
				if (t >= 0 && Math.Abs(local.x) <= 5 && Math.Abs(local.y) <= 5)
					hits.Add((t, new RaycastHit { point = p, transform = g.transform }));
			}
			return hits.OrderBy(h => h.t).Select(h => h.hit).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = RaycastAll(ray).FirstOrDefault();
			return hitInfo.transform != null;
		}
	}
}
