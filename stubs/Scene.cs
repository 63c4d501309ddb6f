// Stand-in for the Unity engine, not the engine: the scene objects, components, life cycle and
// player loop that src/ relies on, written from what src/ calls (see shared/STAND-IN.md).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class ExecuteInEditMode : Attribute
	{
	}

	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		// A destroyed object equals null, as the engine's objects do.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => o != null;

		public override bool Equals(object o) => o is Object other ? this == other : o == null && this == null;

		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Only a GameObject can be copied here, since the argument is cast to one, whereas Unity
		/// also instantiates components and assets.
		/// </summary>
		public static Object Instantiate(Object original) => Copier.Copy((GameObject)original);

		/// <summary>
		/// Unlike Unity, no OnDisable or OnDestroy is called. The removed objects and scripts are
		/// only marked destroyed, so they compare equal to null.
		/// </summary>
		public static void DestroyImmediate(Object obj)
		{
			if (obj is GameObject g)
			{
				g.transform.parent = null;
				foreach (GameObject o in g.Tree().ToList())
				{
					o.destroyed = true;
					o.components.ForEach(c => c.destroyed = true);
					PlayerLoop.objects.Remove(o);
				}
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			PlayerLoop.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public static GameObject FindWithTag(string tag) => PlayerLoop.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			Copier.InitLists(c);
			components.Add(c);
			// Awake is never called in this stub, whereas Unity calls Awake and then OnEnable when
			// a script is added to an active object.
			if (c is MonoBehaviour b && activeInHierarchy)
				PlayerLoop.Call(b, "OnEnable");
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		internal IEnumerable<GameObject> Tree() => transform.children.ToList().SelectMany(c => c.gameObject.Tree()).Prepend(this);

		// Sets this object and all below it; each that becomes active has OnEnable called.
		public void SetActiveRecursively(bool state)
		{
			List<GameObject> tree = Tree().ToList();
			List<bool> was = tree.Select(g => g.activeInHierarchy).ToList();
			tree.ForEach(g => g.selfActive = state);
			for (int i = 0; i < tree.Count; i++)
				if (!was[i] && tree[i].activeInHierarchy)
					PlayerLoop.Enable(tree[i]);
		}

		public void SendMessage(string methodName) => Send(methodName, new object[0], false);

		public void SendMessage(string methodName, object value) => Send(methodName, new[] { value }, false);

		public void SendMessageUpwards(string methodName) => Send(methodName, new object[0], true);

		void Send(string methodName, object[] args, bool upwards)
		{
			bool received = false;
			for (GameObject g = this; g != null; g = upwards ? g.transform.parent?.gameObject : null)
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				{
					MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(x => x.Name == methodName && x.GetParameters().Length <= args.Length)
						.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
					if (m == null)
						continue;
					received = true;
					m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args.Take(m.GetParameters().Length).ToArray(), null);
				}
			if (!received)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
		public Camera camera => (Camera)GetComponent(typeof(Camera));

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		public Component GetComponent(string type) => gameObject.GetComponent(type);
	}

	public struct Matrix4x4
	{
		Vector3 position, scale;

		internal Matrix4x4(Vector3 position, Vector3 scale)
		{
			this.position = position;
			this.scale = scale;
		}

		public Vector3 MultiplyPoint(Vector3 p) => new Vector3((p.x - position.x) / scale.x, (p.y - position.y) / scale.y, (p.z - position.z) / scale.z);
	}

	// Positions are kept in world space: a parent moves no child.
	public class Transform : Component
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		/// <summary>
		/// This is always +z, whereas Unity derives it from the rotation, which this stub does not
		/// keep.
		/// </summary>
		public Vector3 forward => new Vector3(0, 0, 1);
		public Matrix4x4 worldToLocalMatrix => new Matrix4x4(position, localScale);

		public Transform parent
		{
			get => parentT;
			set
			{
				parentT?.children.Remove(this);
				parentT = value;
				parentT?.children.Add(this);
			}
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				// Turning a script off calls no OnDisable, as Unity would.
				bool turnedOn = value && !on;
				on = value;
				if (turnedOn && this is MonoBehaviour b && gameObject.activeInHierarchy)
					PlayerLoop.Call(b, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			if (c.Step())
				PlayerLoop.coroutines.Add(c);
			return c;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float resumeAt;

		// Runs to the next yield; false once the routine has ended or failed.
		internal bool Step()
		{
			try
			{
				if (!routine.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Debug.Log(e);
				return false;
			}
			frame = Time.frameCount;
			// Only WaitForSeconds delays a resume, and any other yielded value, a Coroutine
			// included, resumes the routine next frame. Unity waits for a yielded Coroutine to
			// finish.
			resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			return true;
		}
	}

	/// <summary>
	/// The engine's player loop: Frame runs one frame of dt seconds, Reset clears the scene, time,
	/// input, PlayerPrefs and loaded resources, and Click and Touch give the next frame its input.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Resources.loaded.Clear();
			Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
			Application.loadedLevelName = null;
			GUI.color = new Color(1, 1, 1, 1);
			GUI.boxes.Clear();
		}

		public static void Click(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.mouseDown = true;
		}

		public static void Touch(float x, float y) => Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });

		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (MonoBehaviour b in Running(false))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in Running(true))
				Call(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (c.frame < Time.frameCount && Time.time >= c.resumeAt && !c.Step())
					coroutines.Remove(c);
			}
			GUI.boxes.Clear();
			// OnGUI runs once a frame here, whereas Unity calls it once per GUI event, layout and
			// repaint included.
			foreach (MonoBehaviour b in Running(true))
				Call(b, "OnGUI");
			Input.Clear();
		}

		static List<MonoBehaviour> Running(bool started) => objects.ToList().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.started == started).ToList();

		internal static void Enable(GameObject g)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (b.enabled)
					Call(b, "OnEnable");
		}

		// The engine logs what a script's callback throws and goes on.
		internal static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m == null || b.destroyed)
				return;
			try
			{
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		}
	}

	// What the engine's serializer does for scripts: new components get empty lists and arrays,
	// and Instantiate copies a tree with its serialized fields, references pointing at the copies.
	static class Copier
	{
		/// <summary>
		/// Only public fields count, so a private field marked SerializeField is neither
		/// initialized nor copied, unlike Unity.
		/// </summary>
		static bool Serialized(FieldInfo f) => f.IsPublic && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType);

		internal static void InitLists(Component c)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly)
				return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(Serialized))
				if (f.GetValue(c) == null && f.FieldType.IsArray)
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
		}

		internal static GameObject Copy(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				if (pair.Key is Behaviour b)
					((Behaviour)pair.Value).enabled = b.enabled;
				bool engine = pair.Key.GetType().Assembly == typeof(Object).Assembly;
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (engine ? !f.IsNotSerialized : Serialized(f))
							f.SetValue(pair.Value, Clone(f.GetValue(pair.Key), map));
			}
			foreach (GameObject g in copy.Tree().Where(g => g.activeInHierarchy).ToList())
				PlayerLoop.Enable(g);
			return copy;
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(g.name) { tag = g.tag, selfActive = g.selfActive };
			c.transform.parent = parent;
			c.transform.position = g.transform.position;
			c.transform.localScale = g.transform.localScale;
			map[g] = c;
			map[g.transform] = c.transform;
			foreach (Component o in g.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(o.GetType(), true);
				n.gameObject = c;
				c.components.Add(n);
				map[o] = n;
			}
			foreach (Transform child in g.transform.children.ToList())
				CopyTree(child.gameObject, c.transform, map);
			return c;
		}

		static object Clone(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array r = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
					r.SetValue(Clone(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l)
					n.Add(Clone(e, map));
				return n;
			}
			if (v == null || v is string || v.GetType().IsValueType || !v.GetType().IsSerializable)
				return v;
			object c = Activator.CreateInstance(v.GetType());
			foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(Serialized))
				f.SetValue(c, Clone(f.GetValue(v), map));
			return c;
		}
	}
}
