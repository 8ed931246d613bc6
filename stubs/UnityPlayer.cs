// Stand-in for the Unity player loop: Engine keeps the scene's objects and runs their life cycle
// (Awake, OnEnable, Start, FixedUpdate on fixed steps, Update, coroutines, Invoke, LateUpdate,
// end-of-frame Destroy and scene loads). Host is the player's side for the start and the tests:
// scenes by name, frames, pointer, key, button clicks and a text screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string sceneName = "", pendingScene;
		internal static bool building;
		internal static int frameCount;

		static IEnumerable<GameObject> Walk(GameObject go, bool activeOnly)
		{
			if (go.destroyed || (activeOnly && !go.activeSelf)) yield break;
			yield return go;
			foreach (Transform child in go.transform)
				foreach (GameObject g in Walk(child.gameObject, activeOnly)) yield return g;
		}
		internal static List<GameObject> SceneObjects(bool activeOnly)
		{
			return roots.ToList().SelectMany(r => Walk(r, activeOnly)).ToList();
		}
		internal static List<Component> SceneComponents(bool activeOnly)
		{
			return SceneObjects(activeOnly).SelectMany(g => g.components.ToList()).Where(c => !c.destroyed).ToList();
		}
		static IEnumerable<MonoBehaviour> Behaviours(GameObject go, bool activeOnly)
		{
			return Walk(go, activeOnly).ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
				methods[(type, name)] = m;
			}
			return m;
		}
		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return;
			try { m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		// Awake once, then OnEnable or OnDisable as the behaviour becomes live or stops being so.
		internal static void Refresh(MonoBehaviour mb)
		{
			// Coroutines stop whenever the behaviour stops being on, including enabled set to
			// false, unlike Unity, which stops them only when the object is deactivated.
			if (building || mb.destroyed) return;
			if (mb.gameObject.live && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			bool on = mb.enabled && mb.gameObject.live && !mb.destroyed;
			if (on && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
			else if (!on && mb.enabledCalled) { mb.enabledCalled = false; mb.StopAllCoroutines(); Call(mb, "OnDisable"); }
		}
		internal static void Awaken(GameObject go) { foreach (MonoBehaviour mb in Behaviours(go, true)) Refresh(mb); }
		internal static void LiveChanged(GameObject go, bool was)
		{
			if (!building && was != go.live) foreach (MonoBehaviour mb in Behaviours(go, false)) Refresh(mb);
		}

		internal static void Step(MonoBehaviour mb, Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); more = false; }
			if (co.stopped) return;
			if (!more) { mb.coroutines.Remove(co); return; }
			co.frame = frameCount;
			// A yielded Coroutine or IEnumerator is not waited on and only costs one frame, unlike
			// Unity, which waits for it to finish.
			co.until = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
		}

		internal static T Clone<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool was = building;
			building = true;
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			building = was;
			Awaken(copy);
			return (T)map[original];
		}
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name) { tag = src.tag };
			map[src] = dst;
			if (src.transform is RectTransform) dst.AddComponent<RectTransform>();
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			dst.SetActive(src.activeSelf);
			foreach (Component c in src.components.Skip(1))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform) CopyTree(child.gameObject, map).transform.SetParent(dst.transform, false);
			return dst;
		}
		/// <summary>
		/// Every field that is not readonly is copied, private ones included, unlike Unity, which
		/// copies only serialized fields.
		/// </summary>
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
				if (t != typeof(MonoBehaviour))
					foreach (FieldInfo f in t.GetFields(flags))
						if (!f.IsInitOnly) f.SetValue(dst, Map(f.GetValue(src), map));
		}
		static object Map(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is UnityEvent e) return e.Copy();
			if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			return v;
		}

		/// <summary>
		/// OnDestroy is never called. A destroyed component gets no OnDisable either, unlike Unity.
		/// </summary>
		internal static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = Walk(go, false).ToList();
				foreach (MonoBehaviour mb in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()))
					if (mb.enabledCalled) { mb.enabledCalled = false; mb.StopAllCoroutines(); Call(mb, "OnDisable"); }
				foreach (GameObject g in tree) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				else roots.Remove(go);
			}
			else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}

		internal static void LoadNow(string name)
		{
			pendingScene = null;
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
			foreach (GameObject root in roots.ToList()) if (!root.keepOnLoad) Kill(root);
			sceneName = name;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject root in roots.ToList()) Awaken(root);
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in SceneComponents(true).OfType<MonoBehaviour>())
				if (mb.enabledCalled && !mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
		}
		static void Phase(string name)
		{
			foreach (MonoBehaviour mb in SceneComponents(true).OfType<MonoBehaviour>())
				if (mb.enabledCalled && mb.started && !mb.destroyed) Call(mb, name);
		}

		internal static void Frame(float seconds)
		{
			frameCount++;
			Time.unscaledDeltaTime = seconds;
			float scaled = seconds * Time.timeScale;
			Time.time += scaled;
			StartPending();
			accumulator += scaled;
			for (int steps = 0; Time.fixedDeltaTime > 0 && accumulator >= Time.fixedDeltaTime - 1e-6f && steps < 100; steps++)
			{
				accumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Phase("FixedUpdate");
				foreach (Rigidbody rb in SceneComponents(true).OfType<Rigidbody>())
					if (!rb.isKinematic) rb.transform.position = rb.transform.position + rb.velocity * Time.fixedDeltaTime;
			}
			if (accumulator < 0) accumulator = 0;
			Time.deltaTime = scaled;
			StartPending();
			Phase("Update");
			foreach (MonoBehaviour mb in SceneComponents(false).OfType<MonoBehaviour>())
			{
				if (mb.enabledCalled)
					foreach (Coroutine co in mb.coroutines.ToList())
						if (!co.stopped && frameCount > co.frame && Time.time >= co.until) Step(mb, co);
				foreach ((string method, float due) inv in mb.invokes.ToList())
					if (Time.time >= inv.due && mb.invokes.Remove(inv)) Call(mb, inv.method);
			}
			Phase("LateUpdate");
			Input.released.Clear();
			foreach ((Object obj, float due) d in destroyQueue.ToList())
				if (Time.time >= d.due) { destroyQueue.Remove(d); Kill(d.obj); }
			if (pendingScene != null) LoadNow(pendingScene);
		}
		static float accumulator;

		internal static void Reset()
		{
			foreach (GameObject root in roots.ToList()) Kill(root);
			roots.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			PlayerPrefs.values.Clear();
			Input.released.Clear();
			Time.time = Time.deltaTime = accumulator = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Random.generator = new System.Random(1);
			sceneName = "";
			pendingScene = null;
		}
	}

	/// <summary>The Unity player's part, for the start and the tests.</summary>
	public static class Host
	{
		public const float FrameTime = 0.02f;
		public static bool quit;
		public static bool echo;
		public static readonly List<string> logs = new List<string>();
		public static readonly List<string> errors = new List<string>();

		internal static void Write(string line)
		{
			logs.Add(line);
			if (echo) Console.WriteLine(line);
		}

		/// <summary>Clears the scene, PlayerPrefs, time, logs and the registered scenes.</summary>
		public static void Reset()
		{
			Engine.Reset();
			logs.Clear();
			errors.Clear();
			quit = false;
		}

		public static void AddScene(string name, Action build) { Engine.scenes[name] = build; }
		public static void LoadScene(string name) { Engine.LoadNow(name); }

		/// <summary>A prefab: a template outside the scene, never updated nor found.</summary>
		public static GameObject Prefab(GameObject go)
		{
			Engine.roots.Remove(go);
			go.inScene = false;
			return go;
		}

		public static void Frame(float seconds = FrameTime) { Engine.Frame(seconds); }
		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++) Engine.Frame(FrameTime);
		}

		public static void KeyUp(KeyCode key) { Input.released.Add(key); }

		public static void PointerDown(float x, float y)
		{
			PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2(x, y) };
			foreach (IPointerDownHandler h in Engine.SceneComponents(true).OfType<IPointerDownHandler>()) h.OnPointerDown(data);
		}
		public static void PointerUp(float x, float y)
		{
			PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2(x, y) };
			foreach (IPointerUpHandler h in Engine.SceneComponents(true).OfType<IPointerUpHandler>()) h.OnPointerUp(data);
		}
		/// <summary>Pointer down, one frame, pointer up.</summary>
		public static void Tap(float x, float y)
		{
			PointerDown(x, y);
			Frame();
			PointerUp(x, y);
		}

		/// <summary>Clicks the first active button of that name that its canvas groups let through.</summary>
		public static bool Click(string name)
		{
			foreach (GameObject go in Engine.SceneObjects(true))
			{
				Button button = go.GetComponent<Button>();
				if (go.name != name || button == null || !button.interactable) continue;
				bool open = true;
				for (Transform t = go.transform; t != null; t = t.parent)
				{
					CanvasGroup cg = t.GetComponent<CanvasGroup>();
					if (cg != null && (!cg.interactable || !cg.blocksRaycasts)) open = false;
				}
				if (!open) continue;
				button.onClick.Invoke();
				return true;
			}
			Write("No button '" + name + "' to click");
			return false;
		}

		/// <summary>
		/// What the screen shows, in hierarchy order: each active Text with its text, Image with its
		/// fill and CanvasGroup with its alpha (nothing below a group at alpha 0).
		/// </summary>
		public static List<string> Screen()
		{
			List<string> lines = new List<string>();
			foreach (GameObject root in Engine.roots.ToList()) Describe(root, 0, lines);
			return lines;
		}
		static void Describe(GameObject go, int depth, List<string> lines)
		{
			if (go.destroyed || !go.activeSelf) return;
			List<string> parts = new List<string>();
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled) parts.Add("\"" + text.text.Replace("\n", " / ") + "\"");
			Image image = go.GetComponent<Image>();
			if (image != null && image.enabled) parts.Add("fill " + image.fillAmount.ToString("0.00") + (image.color.a < 1 ? " alpha " + image.color.a.ToString("0.00") : ""));
			CanvasGroup cg = go.GetComponent<CanvasGroup>();
			if (cg != null) parts.Add("alpha " + cg.alpha.ToString("0.00"));
			if (parts.Count > 0) lines.Add(new string(' ', depth * 2) + go.name + ": " + string.Join(", ", parts));
			if (cg != null && cg.alpha < 0.005f) return;
			foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, lines);
		}
	}
}
