// Stand-in for Unity's player loop (the host's Engine), Time, Application, coroutines and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static bool quitRequested;
		internal static long frame;
		internal static bool inStep, inEndOfFrame;
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingOp;

		static List<MonoBehaviour> Behaviours()
		{
			var r = new List<MonoBehaviour>();
			foreach (var go in GameObject.all)
				if (go.activeInHierarchy)
					foreach (var c in go.components) if (c is MonoBehaviour mb) r.Add(mb);
			return r;
		}

		static bool Running(MonoBehaviour mb) => !mb.destroyed && mb.on && mb.gameObject.activeInHierarchy;

		public static void Step(float dt = 1f / 60f)
		{
			frame++;
			inStep = true;
			try
			{
				Time.deltaTime = dt * Time.timeScale;
				Time.unscaledDeltaTime = dt;
				Input.BeginFrame();
				foreach (var mb in Behaviours())
					if (!mb.started && mb.awakened && Running(mb)) { mb.started = true; Messages.Send(mb, "Start", null); }
				if (Time.deltaTime > 0f)
				{
					// FixedUpdate runs exactly once per step whenever deltaTime is positive,
					// unlike Unity, which runs it zero or more times per frame at a fixed
					// timestep.
					foreach (var mb in Behaviours()) if (mb.started && Running(mb)) Messages.Send(mb, "FixedUpdate", null);
					Contacts.Step();
				}
				foreach (var mb in Behaviours()) if (mb.started && Running(mb)) Messages.Send(mb, "Update", null);
				foreach (var go in GameObject.all.ToArray())
					if (go.activeInHierarchy)
						foreach (var c in go.components.ToArray()) if (!c.destroyed) c.EngineFrame(Time.deltaTime);
				foreach (var c in routines.ToArray()) if (c.Ready()) c.Run();
				inEndOfFrame = true;
				foreach (var c in routines.ToArray()) if (c.kind == Coroutine.Wait.EndOfFrame && c.frame <= frame && !c.done && !c.stopped) c.Run();
				inEndOfFrame = false;
				routines.RemoveAll(c => c.done || c.stopped);
				var due = destroys.FindAll(d => d.due <= Time.now);
				destroys.RemoveAll(d => d.due <= Time.now);
				foreach (var d in due) if (!Object.Dead(d.obj)) DestroyNow(d.obj);
				if (pendingLevel != null)
				{
					string level = pendingLevel;
					pendingLevel = null;
					LoadNow(level);
				}
				if (pendingOp != null)
				{
					// The load completes within one step once activation is allowed, whereas Unity
					// spreads it over several frames.
					if (pendingOp.allowSceneActivation) pendingOp.Complete();
					else pendingOp.progress = 0.9f;
				}
				Time.now += Time.deltaTime;
				Time.unscaledNow += dt;
			}
			finally
			{
				inStep = inEndOfFrame = false;
			}
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds * 60f - 0.001f);
			for (int i = 0; i < n; i++) Step();
		}

		public static void Reset()
		{
			foreach (var go in GameObject.all)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			GameObject.all.Clear();
			routines.Clear();
			destroys.Clear();
			Contacts.Reset();
			Time.now = Time.unscaledNow = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Application.loadedLevelName = "";
			pendingLevel = null;
			pendingOp = null;
			quitRequested = false;
			Resources.Reset();
			scenes.Clear();
			Application.systemLanguage = SystemLanguage.English;
			AudioListener.volume = 1f;
			Cursor.visible = true;
			Screen.SetResolution(1280, 720, false);
			QualitySettings.SetQualityLevel(1);
			Steamworks.SteamFriends.friends.Clear();
			Steamworks.SteamUserStats.achievements.Clear();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Transform) return;
			else if (obj is Component c) c.DestroyComponent();
			else obj.destroyed = true;
		}

		internal static void LoadNow(string level)
		{
			foreach (var go in GameObject.all.ToArray())
				if (go.transform.parentT is null && !go.keep && !go.asset) go.DestroyTree();
			Application.loadedLevelName = level;
			if (scenes.TryGetValue(level, out var build)) build();
		}
	}

	public static class Time
	{
		internal static double now, unscaledNow;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount => (int)Engine.frame;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// This is always LinuxPlayer here, whereas Unity reports the platform the game actually
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static void LoadLevel(string name)
		{
			if (Engine.inStep) Engine.pendingLevel = name;
			else Engine.LoadNow(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { level = name };
			Engine.pendingOp = op;
			return op;
		}

		/// <summary>
		/// Only sets a flag for the host to read; Unity closes the player.
		/// </summary>
		public static void Quit() => Engine.quitRequested = true;
	}

	public class AsyncOperation
	{
		internal string level;
		bool allow = true;
		public bool isDone { get; private set; }
		public float progress { get; internal set; }

		public bool allowSceneActivation
		{
			get => allow;
			set
			{
				allow = value;
				if (value && !Engine.inStep && Engine.pendingOp == this) Complete();
			}
		}

		internal void Complete()
		{
			Engine.pendingOp = null;
			Engine.LoadNow(level);
			progress = 1f;
			isDone = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class Coroutine
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Other }
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, stopped;
		internal Wait kind;
		internal long frame;
		internal double until;
		internal AsyncOperation op;
		List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine() { }

		internal bool Ready() => !done && !stopped &&
			((kind == Wait.Frame || kind == Wait.Seconds && Time.now >= until) && frame <= Engine.frame || kind == Wait.Other && op != null && op.isDone);

		internal void Run()
		{
			while (!done && !stopped)
			{
				bool more;
				try { more = routine.MoveNext(); }
				catch { stopped = true; throw; }
				if (!more)
				{
					done = true;
					foreach (var w in waiters) if (!w.stopped) w.Run();
					waiters.Clear();
					return;
				}
				op = null;
				switch (routine.Current)
				{
					case WaitForSeconds s:
						kind = Wait.Seconds;
						frame = Engine.frame + 1;
						until = Time.now + s.seconds;
						return;
					case WaitForEndOfFrame _:
						kind = Wait.EndOfFrame;
						frame = Engine.inStep && !Engine.inEndOfFrame ? Engine.frame : Engine.frame + 1;
						return;
					case Coroutine c:
						if (c.done) continue;
						kind = Wait.Other;
						c.waiters.Add(this);
						return;
					case IEnumerator e:
						var child = owner.StartCoroutine(e);
						if (child is null || child.done) continue;
						kind = Wait.Other;
						child.waiters.Add(this);
						return;
					case AsyncOperation o:
						if (o.isDone) continue;
						kind = Wait.Other;
						op = o;
						return;
					default:
						kind = Wait.Frame;
						frame = Engine.frame + 1;
						return;
				}
			}
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> added = new Dictionary<string, Object>(), loaded = new Dictionary<string, Object>();

		public static void Add(string path, Object asset)
		{
			added[path] = asset;
			if (asset is GameObject go) go.asset = true;
		}

		internal static void Reset()
		{
			added.Clear();
			loaded.Clear();
		}

		public static T Load<T>(string path) where T : Object => Load(path) as T;

		public static Object Load(string path)
		{
			if (added.TryGetValue(path, out var a) || loaded.TryGetValue(path, out a)) return a;
			// Assets are read from loose files in a Resources folder on disk, whereas Unity loads
			// them from the built game's data.
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(dir)) dir = Path.Combine(Path.GetDirectoryName(typeof(Object).Assembly.Location), "Resources");
			string full = Path.Combine(dir, path), folder = Path.GetDirectoryName(full);
			if (!Directory.Exists(folder)) return null;
			string file = Directory.GetFiles(folder, Path.GetFileName(full) + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
			if (file == null) return null;
			string name = Path.GetFileNameWithoutExtension(file);
			Object o;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".csv": case ".txt": o = new TextAsset(File.ReadAllText(file)); break;
				// The image is never read: a .png becomes an empty Sprite, where Unity gives the
				// imported asset with its pixels.
				case ".png": o = new Sprite(); break;
				case ".wav": o = new AudioClip(); break;
				case ".shader": o = new Shader(); break;
				// A prefab file here is a plain list of component type names, one per line, with
				// unknown names skipped, unlike Unity's serialized prefabs, which also carry field
				// values and child objects.
				case ".prefab": o = Prefab(name, File.ReadAllLines(file)); break;
				default: return null;
			}
			o.name = name;
			return loaded[path] = o;
		}

		static GameObject Prefab(string name, string[] lines)
		{
			var go = new GameObject(name) { asset = true, self = false };
			foreach (var line in lines)
			{
				string n = line.Trim();
				if (n.Length == 0) continue;
				Type t = AppDomain.CurrentDomain.GetAssemblies().Where(asm => !asm.IsDynamic).SelectMany(Types)
					.FirstOrDefault(k => (k.Name == n || k.FullName == n) && typeof(Component).IsAssignableFrom(k));
				if (t != null) go.AddComponent(t);
			}
			return go;
		}

		static IEnumerable<Type> Types(System.Reflection.Assembly asm)
		{
			try { return asm.GetTypes(); }
			catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}
	}
}
