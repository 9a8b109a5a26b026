// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: components, activation, life cycle and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool self = true, keep, asset;

		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (transform.parentT is null ? !asset : transform.parentT.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = (Transform)AddRaw(typeof(Transform));
		}

		internal Component AddRaw(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && !req.IsAbstract && GetComponent(req) is null) AddComponent(req);
			var c = AddRaw(t);
			if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
			return c;
		}

		public void SetActive(bool value)
		{
			if (self != value) ChangeActive(this, () => self = value);
		}

		internal void Subtree(List<GameObject> into)
		{
			into.Add(this);
			foreach (var c in transform.children) c.gameObject.Subtree(into);
		}

		internal static void ChangeActive(GameObject root, Action change)
		{
			var nodes = new List<GameObject>();
			root.Subtree(nodes);
			var was = nodes.ConvertAll(n => n.activeInHierarchy);
			change();
			for (int i = 0; i < nodes.Count; i++)
				if (nodes[i].activeInHierarchy != was[i]) nodes[i].ActiveChanged();
		}

		internal void Activated()
		{
			var nodes = new List<GameObject>();
			Subtree(nodes);
			foreach (var n in nodes) if (n.activeInHierarchy) n.ActiveChanged();
		}

		void ActiveChanged()
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					if (activeInHierarchy) mb.Activate();
					else mb.Deactivate();
				}
		}

		internal void DestroyTree()
		{
			if (dying || destroyed) return;
			dying = true;
			foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
			foreach (var c in components.ToArray()) c.DestroyComponent();
			destroyed = true;
			all.Remove(this);
			transform.parentT?.children.Remove(transform);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var r = new List<T>();
			foreach (var c in components) if (c is T t) r.Add(t);
			return r.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var nodes = new List<GameObject>();
			Subtree(nodes);
			foreach (var n in nodes)
				if (includeInactive || n.activeInHierarchy)
					foreach (var c in n.components) if (c is T t) return t;
			return default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var nodes = new List<GameObject>();
			Subtree(nodes);
			var r = new List<T>();
			foreach (var n in nodes)
				if (includeInactive || n.activeInHierarchy)
					foreach (var c in n.components) if (c is T t) r.Add(t);
			return r.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t is not null; t = t.parentT)
				foreach (var c in t.gameObject.components) if (c is T r) return r;
			return default;
		}

		internal void Deliver(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Messages.Send(mb, methodName, value);
		}

		/// <summary>
		/// The options argument is ignored, so a missing receiver passes silently, whereas Unity's
		/// RequireReceiver logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Deliver(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => Deliver(methodName, null);

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var chain = new List<GameObject>();
			for (Transform t = transform; t is not null; t = t.parentT) chain.Add(t.gameObject);
			foreach (var g in chain) g.Deliver(methodName, value);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var nodes = new List<GameObject>();
			Subtree(nodes);
			foreach (var n in nodes) n.Deliver(methodName, value);
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (var go in all)
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentT;
					ok = t is not null && t.name == parts[i];
				}
				if (ok && (!rooted || t.parentT is null)) return go;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag just matches nothing here, whereas Unity throws for a tag that is not
		/// defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => all.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public override string name
		{
			get => gameObject is null ? base.name : gameObject.name;
			set { if (gameObject is null) base.name = value; else gameObject.name = value; }
		}

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessageUpwards(methodName, value, options);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => gameObject.SendMessageUpwards(methodName, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, value, options);

		protected internal virtual void EngineFrame(float deltaTime) { }

		internal virtual void DestroyComponent()
		{
			if (dying || destroyed) return;
			dying = true;
			destroyed = true;
			if (!gameObject.dying) gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour mb) mb.EnabledChanged();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakened, started, live;

		internal void Activate()
		{
			if (!gameObject.activeInHierarchy) return;
			if (!awakened)
			{
				awakened = true;
				Messages.Send(this, "Awake", null);
			}
			if (on && !live && !destroyed && gameObject.activeInHierarchy)
			{
				live = true;
				Messages.Send(this, "OnEnable", null);
			}
		}

		internal void Deactivate()
		{
			StopAllCoroutines();
			if (!live) return;
			live = false;
			Messages.Send(this, "OnDisable", null);
		}

		internal void EnabledChanged()
		{
			if (destroyed || gameObject is null) return;
			if (on && awakened && !live && gameObject.activeInHierarchy)
			{
				live = true;
				Messages.Send(this, "OnEnable", null);
			}
			else if (!on && live)
			{
				live = false;
				Messages.Send(this, "OnDisable", null);
			}
		}

		internal override void DestroyComponent()
		{
			if (dying || destroyed) return;
			dying = true;
			Deactivate();
			if (awakened) Messages.Send(this, "OnDestroy", null);
			dying = false;
			base.DestroyComponent();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// On an inactive or destroyed object this returns null silently, where Unity also logs
			// an error.
			if (routine is null || destroyed || !gameObject.activeInHierarchy) return null;
			var c = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add(c);
			c.Run();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine is not null && routine.owner == (object)this) routine.stopped = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Engine.routines) if (c.owner == (object)this) c.stopped = true;
		}
	}

	// Calls a script's message method by name (private ones too); a method with no parameter takes a message sent with a value.
	internal static class Messages
	{
		static Dictionary<(Type, string), (MethodInfo m, Type p)[]> cache = new Dictionary<(Type, string), (MethodInfo, Type)[]>();

		static (MethodInfo m, Type p)[] Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out var found)) return found;
			var list = new List<(MethodInfo, Type)>();
			for (Type k = type; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.ContainsGenericParameters) continue;
					var ps = m.GetParameters();
					if (ps.Length == 0) list.Add((m, null));
					else if (ps.Length == 1) list.Add((m, ps[0].ParameterType));
				}
			return cache[(type, name)] = list.ToArray();
		}

		internal static bool Send(MonoBehaviour mb, string name, object value)
		{
			var ms = Find(mb.GetType(), name);
			if (ms.Length == 0) return false;
			foreach (var (m, p) in ms) if (p != null && value != null && p.IsInstanceOfType(value)) return Invoke(mb, m, new[] { value });
			foreach (var (m, p) in ms) if (p == null) return Invoke(mb, m, null);
			foreach (var (m, p) in ms) if (p != null && value == null && (!p.IsValueType || Nullable.GetUnderlyingType(p) != null)) return Invoke(mb, m, new object[] { null });
			return false;
		}

		static bool Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			// An exception thrown by the script propagates to the caller, whereas Unity logs it
			// and carries on with the other scripts.
			m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}
	}
}
