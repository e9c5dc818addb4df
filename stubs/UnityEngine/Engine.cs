// Stand-in for the Unity player loop: levels, script messages, coroutines, Invoke, Destroy and
// Instantiate, run one frame at a time at a fixed step of game time. Not Unity. Host and the
// tests drive it through the public members of Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static string pendingLevel;
		static AsyncOperation pendingAsync;
		static int building;
		internal static bool buildingPrefab;

		/// <summary>Where console lines go (Debug.Log, exceptions, loaded levels, opened URLs).</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Set by Application.Quit; the host stops running frames.</summary>
		public static bool QuitRequested;
		/// <summary>Called at the start of every frame (the network stand-in delivers messages here).</summary>
		public static event Action FrameStarted;
		/// <summary>Work that must finish before a frame starts (web requests), so runs do not race the clock.</summary>
		internal static readonly List<System.Threading.Tasks.Task> pendingWork = new List<System.Threading.Tasks.Task>();

		class Invocation { public MonoBehaviour target; public string method; public float next, repeat; }

		public static void Log(string line) { Output(line); }

		/// <summary>Forgets every object, level, coroutine and timer, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (var g in Objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
			Objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); pendingAwake.Clear(); levels.Clear();
			pendingLevel = null; pendingAsync = null; QuitRequested = false;
			Time.time = 0; Time.frameCount = 0;
			Application.loadedLevelName = "";
			PlayerPrefs.Reload();
			Screen.SetResolution(1024, 768, false);
		}

		// ---- levels ----
		public static void RegisterLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }
		public static int LevelIndex(string name) { return levels.FindIndex(l => l.Key == name); }
		internal static void RequestLevel(string name) { pendingLevel = name; }
		internal static AsyncOperation RequestLevelAsync(string name)
		{
			pendingLevel = name;
			return pendingAsync = new AsyncOperation();
		}

		/// <summary>Destroys what is not kept, builds the level's objects and sends Awake, OnEnable and OnLevelWasLoaded.</summary>
		public static void LoadLevel(string name)
		{
			int index = LevelIndex(name);
			if (index < 0)
			{
				Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var g in Objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
			Application.loadedLevelName = name;
			Build(levels[index].Value);
			Log("Loaded level " + name);
			foreach (var mb in Behaviours(false)) Call(mb, "OnLevelWasLoaded", index);
		}

		/// <summary>Runs code that creates objects as a scene or prefab file would: Awake waits until it is done.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally
			{
				building--;
				if (building == 0) FlushAwake(); // queued scripts wake even if the build threw
			}
		}

		/// <summary>Creates a prefab: objects made inside are not in the scene and get no messages.</summary>
		public static T Prefab<T>(Func<T> build)
		{
			bool was = buildingPrefab;
			buildingPrefab = true;
			try { return build(); }
			finally { buildingPrefab = was; }
		}

		static void FlushAwake()
		{
			var list = pendingAwake.ToList();
			pendingAwake.Clear();
			WakeAll(list);
		}

		// Awake for each that is active and not yet awake, then OnEnable for each active and enabled.
		static void WakeAll(List<MonoBehaviour> list)
		{
			foreach (var mb in list) if (!mb.destroyed && mb.gameObject.activeInHierarchy && !mb.awoken) Wake(mb);
			foreach (var mb in list) if (mb.isActiveAndEnabled) Call(mb, "OnEnable");
		}

		// ---- frames ----
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		public static void Frame()
		{
			WaitForWork();
			// Game time grows by exactly FrameTime each frame and never follows wall-clock time,
			// unlike Unity, where the length of a frame comes from real elapsed time.
			Time.frameCount++;
			Time.time += FrameTime;
			Time.deltaTime = FrameTime;
			Input.BeginFrame();
			FrameStarted?.Invoke();
			foreach (var mb in Behaviours(true)) if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
			Time.deltaTime = Time.fixedDeltaTime;
			// Here FixedUpdate and the physics step run exactly once per frame. Unity runs them as
			// many times as the elapsed time needs, which can be zero or several times in one
			// frame.
			foreach (var mb in Behaviours(true)) if (mb.started) Call(mb, "FixedUpdate");
			Physics.Step(Time.fixedDeltaTime);
			Resume(c => c.waitingFor is WaitForFixedUpdate);
			Time.deltaTime = FrameTime;
			foreach (var mb in Behaviours(true)) if (mb.started) Call(mb, "Update");
			RunInvokes();
			Resume(Ready);
			Playback.Step(Time.deltaTime);
			foreach (var mb in Behaviours(true)) if (mb.started) Call(mb, "LateUpdate");
			GUI.BeginFrame();
			// OnGUI is called once per frame here. Unity calls it once for each GUI event, so
			// usually several times a frame.
			foreach (var mb in Behaviours(true)) Call(mb, "OnGUI");
			GUI.EndFrame();
			Resume(c => c.waitingFor is WaitForEndOfFrame);
			foreach (var d in destroyQueue.Where(d => d.Key <= Time.time).ToList()) { destroyQueue.Remove(d); if (d.Value) DestroyNow(d.Value); }
			// An async load's progress grows by a fixed 0.3 per pass, capped at 0.9, whatever the
			// level's size: 0.3, then 0.6, then 0.9. The level therefore loads on the third pass
			// after the request. Unity's progress follows the actual loading.
			if (pendingAsync != null) pendingAsync.progress = Mathf.Min(0.9f, pendingAsync.progress + 0.3f);
			if (pendingLevel != null && (pendingAsync == null || pendingAsync.progress >= 0.9f))
			{
				var name = pendingLevel; var op = pendingAsync;
				pendingLevel = null; pendingAsync = null;
				LoadLevel(name);
				if (op != null) { op.progress = 1f; op.isDone = true; }
			}
			Input.EndFrame();
		}

		static void WaitForWork()
		{
			System.Threading.Tasks.Task[] tasks;
			lock (pendingWork) { tasks = pendingWork.ToArray(); pendingWork.Clear(); }
			try { System.Threading.Tasks.Task.WaitAll(tasks, TimeSpan.FromSeconds(20)); } catch (AggregateException) { }
		}

		internal static List<MonoBehaviour> Behaviours(bool enabledOnly)
		{
			var list = new List<MonoBehaviour>();
			foreach (var g in Objects.ToList())
				if (g.activeInHierarchy)
					foreach (var c in g.components.ToList())
						if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && (!enabledOnly || mb.enabled)) list.Add(mb);
			return list;
		}

		// ---- lifecycle ----
		static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
		}

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.gameObject.isPrefab) return;
			if (building > 0) { pendingAwake.Add(mb); return; }
			if (!c.gameObject.activeInHierarchy) return;
			Wake(mb);
			if (mb.isActiveAndEnabled) Call(mb, "OnEnable");
		}

		internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject go)
		{
			return new HashSet<MonoBehaviour>(go.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m.isActiveAndEnabled));
		}

		internal static void ActivationChanged(GameObject go, HashSet<MonoBehaviour> before)
		{
			if (go.isPrefab) return;
			var all = go.GetComponentsInChildren<MonoBehaviour>(true);
			foreach (var mb in all)
			{
				bool now = mb.isActiveAndEnabled;
				if (before.Contains(mb) && !now) { Call(mb, "OnDisable"); StopCoroutines(mb, null); }
			}
			if (building > 0) { pendingAwake.AddRange(all.Where(m => !m.awoken)); return; }
			foreach (var mb in all)
				if (!mb.awoken && mb.gameObject.activeInHierarchy) Wake(mb);
			foreach (var mb in all)
				if (!before.Contains(mb) && mb.isActiveAndEnabled) Call(mb, "OnEnable");
		}

		internal static void EnabledChanged(Behaviour b, bool was)
		{
			if (!(b is MonoBehaviour mb) || b.gameObject.isPrefab || !mb.awoken) return;
			if (!was && mb.isActiveAndEnabled) Call(mb, "OnEnable");
			else if (was && !mb.isActiveAndEnabled) Call(mb, "OnDisable");
		}

		internal static void Destroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var tree = go.transform.AllInTree().ToList();
				foreach (var t in tree)
					foreach (var c in t.gameObject.components.ToList()) DestroyComponent(c, false);
				foreach (var t in tree) { t.gameObject.destroyed = true; Objects.Remove(t.gameObject); }
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component c) DestroyComponent(c, true);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool remove)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (mb.isActiveAndEnabled) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
			}
			c.destroyed = true;
			if (remove) c.gameObject.components.Remove(c);
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (!methods.TryGetValue(type, out var table)) methods[type] = table = new Dictionary<string, MethodInfo>();
			if (table.TryGetValue(name, out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return table[name] = m;
		}

		/// <summary>Calls a script's method by name, as Unity's messages do; false when it has none.</summary>
		public static bool Call(MonoBehaviour mb, string name, params object[] args)
		{
			var m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] a = ps.Length == 0 ? null : ps.Select((p, i) => args != null && i < args.Length ? args[i] : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
			try
			{
				var result = m.Invoke(mb, a);
				// Here any message whose method returns an enumerator starts a coroutine, Update
				// included. Unity accepts coroutine messages such as Start but reports an error
				// for an Update that is a coroutine.
				if (result is IEnumerator it) StartCoroutine(mb, it, name);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { LogException(e); }
			return true;
		}

		internal static void Send(GameObject go, string method, object value)
		{
			foreach (var c in go.components.ToList())
				if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, method, value);
		}

		/// <summary>Sends a message to every active script, as Unity does for OnConnectedToServer and the like.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (var mb in Behaviours(false)) Call(mb, method, args);
		}

		public static void LogException(Exception e)
		{
			// Only the first non-empty line of the stack trace is logged, whereas Unity's console
			// keeps the full trace.
			var at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
			Log(e.GetType().Name + ": " + e.Message + (at != null ? "\n  " + at : ""));
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine(owner, routine, method);
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
				c.waitingFor = c.routine.Current;
				if (c.waitingFor is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			}
			catch (Exception e) { c.done = true; LogException(e); }
		}

		static bool Ready(Coroutine c)
		{
			switch (c.waitingFor)
			{
				case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-4f;
				case WaitForEndOfFrame _: case WaitForFixedUpdate _: return false;
				case WWW w: return w.isDone;
				case AsyncOperation op: return op.isDone;
				case Coroutine inner: return inner.done;
				default: return true;
			}
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (var c in coroutines.ToList())
			{
				if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); c.done = true; continue; }
				if (!ready(c)) continue;
				Step(c);
				if (c.done) coroutines.Remove(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner && (method == null || c.method == method)).ToList()) { c.done = true; coroutines.Remove(c); }
		}
		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner && c.routine == routine).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = target, method = method, next = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour target, string method) { invokes.RemoveAll(i => i.target == target && (method == null || i.method == method)); }

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToList())
			{
				while (invokes.Contains(inv) && Time.time >= inv.next - 1e-4f)
				{
					if (!inv.target) { invokes.Remove(inv); break; }
					if (inv.repeat > 0) inv.next += inv.repeat; else invokes.Remove(inv);
					// In this stub, an Invoke naming a method the target lacks is dropped without
					// a word. Unity logs that the method could not be called.
					if (!Call(inv.target, inv.method)) { invokes.Remove(inv); break; }
				}
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) return CloneAsset(original);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasPrefab = buildingPrefab;
			buildingPrefab = false;
			var copies = new List<Component>();
			GameObject CopyTree(GameObject src, Transform parent)
			{
				var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
				map[src] = go;
				map[src.transform] = go.transform;
				var t = go.transform;
				if (parent != null) { t.SetParentRaw(parent); }
				t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
				foreach (var c in src.components.Skip(1))
				{
					var nc = go.AddComponentInternal(c.GetType());
					map[c] = nc;
					copies.Add(c);
				}
				foreach (var child in src.transform.children) CopyTree(child.gameObject, t);
				return go;
			}
			var root = CopyTree(srcGo, null);
			buildingPrefab = wasPrefab;
			root.name = srcGo.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (var c in copies) CopyFields(c, map[c], map, true);
			var added = copies.Select(c => (Component)map[c]).OfType<MonoBehaviour>().ToList();
			if (building > 0) pendingAwake.AddRange(added); else WakeAll(added);
			return (Object)map[original];
		}

		static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static readonly HashSet<Type> baseTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Transform) };

		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool component)
		{
			for (var t = src.GetType(); t != null && !baseTypes.Contains(t); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineType = t.Assembly == typeof(Engine).Assembly;
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (t == typeof(MonoBehaviour) && f.Name != "useGUILayout") continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.FieldType.IsArray && f.FieldType.GetArrayRank() > 1) continue; // not serialized: the copy keeps its initializer
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			var type = v.GetType();
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (type.IsValueType || v is string) return v;
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Array a)
			{
				var na = Array.CreateInstance(type.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				map[v] = nl;
				foreach (var e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null || v is IEnumerable) return v;
			var copy = Activator.CreateInstance(type, true);
			map[v] = copy;
			// Nested plain objects are deep-copied through their public fields only, whether or
			// not their class is marked Serializable. Unity's serializer copies only Serializable
			// classes, including their SerializeField private fields.
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
			return copy;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
