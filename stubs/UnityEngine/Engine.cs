// Engine stand-in: the player loop the host drives one frame at a time, levels, coroutines, invokes,
// time, screen, input, application, player prefs, resources and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		internal static string pendingLevel;
		internal static AsyncOperation pendingOperation;

		/// <summary>The host's level table, in build order; each entry builds that level's objects.</summary>
		public static readonly List<(string name, Action build)> Levels = new List<(string, Action)>();
		public static readonly List<string> LogLines = new List<string>();
		public static int frameCount;
		public static bool quit;

		internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }

		public static void Log(string line)
		{
			LogLines.Add(line);
			Console.WriteLine(line);
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out var m))
				methods[(type, name)] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.DeclaringType != typeof(object) && x.GetParameters().Length <= 1);
			return m;
		}

		internal static bool Call(MonoBehaviour script, string name, object arg = null)
		{
			var m = Find(script.GetType(), name);
			if (m == null) return false;
			try
			{
				var result = m.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator e) script.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Exception(e.InnerException, script, name); }
			return true;
		}

		// As in Unity, a script's exception is logged and the frame goes on.
		internal static void Exception(Exception e, MonoBehaviour script, string method)
		{
			Log("[exception] " + e.GetType().Name + ": " + e.Message + " in " + script.GetType().Name + "." + method);
		}

		// Checked as each script is reached, so one that an earlier call destroyed or disabled is passed over.
		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach (var go in objects.ToList())
				foreach (var s in go.components.OfType<MonoBehaviour>().ToList())
					if (!s.destroyed && go.activeInHierarchy && s.enabled) yield return s;
		}

		static void Broadcast(string name, object arg = null)
		{
			foreach (var s in Scripts()) Call(s, name, arg);
		}

		// Awake for each script of an object that has become active; held back while a level is built.
		internal static void Activate(GameObject go)
		{
			if (building || !go.activeInHierarchy) return;
			foreach (var s in go.components.OfType<MonoBehaviour>().ToList())
				if (!s.awoken) { s.awoken = true; Call(s, "Awake"); }
			foreach (var child in go.transform.children.ToList()) Activate(child.gameObject);
		}

		/// <summary>Loads a level now: everything not kept is destroyed, then the table builds the level.</summary>
		public static void LoadLevel(string name)
		{
			var level = Levels.FirstOrDefault(l => l.name == name);
			if (level.build == null)
			{
				Log("[level] " + name + " is not in the build");
				return;
			}
			Log("[load] " + name);
			foreach (var go in objects.Where(o => !o.transform.root.gameObject.keep).ToList()) DestroyNow(go);
			Application.loadedLevelName = name;
			GUI.LastPass = new List<GUIItem>();
			building = true;
			try { level.build(); }
			finally { building = false; }
			foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) Activate(go);
			if (pendingOperation != null) pendingOperation.isDone = true;
			pendingOperation = null;
		}

		/// <summary>Destroys every object, kept ones too, and clears input, the time scale and the log; game time runs on, as in one Unity session.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToList()) DestroyNow(go);
			coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); LogLines.Clear();
			pendingLevel = null; pendingOperation = null; quit = false;
			Time.timeScale = 1; frameCount = 0;
			Input.Clear(); Input.acceleration = Vector3.zero; GUI.Clear();
			Application.loadedLevelName = null;
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var s in go.components.OfType<MonoBehaviour>().ToList())
					if (s.awoken && go.activeInHierarchy) Call(s, "OnDestroy");
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else
			{
				var c = (Component)o;
				if (c is MonoBehaviour s && s.awoken) Call(s, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		public static void Focus(bool focus) { Broadcast("OnApplicationFocus", focus); }

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			frameCount++;
			// Each frame advances time by fixedDeltaTime scaled by timeScale, and runs one
			// FixedUpdate pass when timeScale is above 0. In Unity, frame time is the real elapsed
			// time and the number of fixed steps per frame varies.
			Time.frameDelta = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.frameDelta;
			foreach (var s in Scripts())
				if (!s.started) { s.started = true; Call(s, "Start"); }
			if (Time.timeScale > 0)
			{
				Time.inFixed = true;
				try { Broadcast("FixedUpdate"); Physics.Step(Time.fixedDeltaTime); }
				finally { Time.inFixed = false; }
			}
			Broadcast("Update");
			foreach (var i in invokes.ToList())
			{
				if (!i.owner) { invokes.Remove(i); continue; }
				if (Time.time < i.next) continue;
				i.next += i.rate;
				Call(i.owner, i.method);
			}
			foreach (var c in coroutines.ToList())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if (c.frame != frameCount && c.Ready() && !c.Step()) coroutines.Remove(c);
			}
			foreach (var a in Scripts<Animation>()) a.Advance(Time.deltaTime);
			Broadcast("LateUpdate");
			GUI.Begin();
			Broadcast("OnGUI");
			GUI.End();
			foreach (var o in toDestroy.ToList()) DestroyNow(o);
			toDestroy.Clear();
			Input.Clear();
			if (pendingLevel != null)
			{
				var level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		internal static IEnumerable<T> Scripts<T>() where T : Component
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		}

		/// <summary>The object of that name, active or not.</summary>
		public static GameObject Find(string name) { return objects.FirstOrDefault(o => o.name == name); }
		public static IEnumerable<GameObject> Objects { get { return objects; } }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction { public bool isDone; }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;

		internal bool Ready()
		{
			var current = routine.Current;
			if (current is WaitForSeconds) return Time.time >= resumeAt;
			if (current is AsyncOperation op) return op.isDone;
			if (current is WWW www) return www.Wait();
			return true;
		}
		internal bool Step()
		{
			frame = Engine.frameCount;
			try
			{
				if (!routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Engine.Exception(e, owner, "coroutine");
				return false;
			}
			if (routine.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
			return true;
		}
	}

	public static class Time
	{
		public static float time, timeScale = 1, fixedDeltaTime = 0.02f;
		internal static float frameDelta = 0.02f;
		internal static bool inFixed;
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// Width and height are fields the host sets, unlike Unity, where they are read-only and
		/// come from the display.
		/// </summary>
		public static int width = 960, height = 640, sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	/// <summary>
	/// Only None and Escape exist here, unlike Unity's full key list.
	/// </summary>
	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 acceleration;
		public static bool multiTouchEnabled = true;
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<string> buttons = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out var v) ? v : 0; }
		// What lasts one frame: touches and keys down.
		internal static void Clear() { touches.Clear(); keysDown.Clear(); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		/// <summary>
		/// platform is a field the host sets, starting as LinuxPlayer, unlike Unity, where it is
		/// read-only and reports the real player.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName;
		static string dataPath;

		public static string persistentDataPath
		{
			get { return dataPath; }
			// Setting the path creates the folder and reloads PlayerPrefs from it, whereas in
			// Unity persistentDataPath is read-only and fixed per platform.
			set { dataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Load(); }
		}
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(Engine.Levels[index].name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			// The load still happens at the end of this frame, and the operation is marked done
			// once it has. Unity loads in the background over several frames.
			return Engine.pendingOperation = new AsyncOperation();
		}
		/// <summary>
		/// The URL is only logged here, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log("[url] " + url); }
		public static void Quit()
		{
			Engine.Log("[quit]");
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
	}

	// Kept in a file in the data folder, written on every change.
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
		static string File { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!System.IO.File.Exists(File)) return;
			foreach (var line in System.IO.File.ReadAllLines(File))
			{
				var p = line.Split('\t');
				if (p.Length < 3) continue;
				var v = string.Join("\t", p.Skip(2));
				values[p[0]] = p[1] == "int" ? int.Parse(v) : p[1] == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}
		static void Save()
		{
			System.IO.File.WriteAllLines(File, Lines());
		}
		public static IEnumerable<string> Lines()
		{
			return values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t"
				+ Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
		}
		static T Get<T>(string key, T fallback) { return values.TryGetValue(key, out var v) && v is T t ? t : fallback; }
		static void Set(string key, object value) { values[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public static class Resources
	{
		// A Font for Resources/name.ttf beside the build, else null.
		public static Object Load(string name)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".ttf");
			return System.IO.File.Exists(file) ? new Font { name = name } : null;
		}
	}

	public class AndroidJavaClass
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		// The game's ad helper on Android: an ad-service stand-in that logs each call.
		public void CallStatic(string method) { Engine.Log("[ad] " + className + "." + method); }
	}
}
