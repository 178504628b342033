// Stand-in for the Unity player loop: what the engine does between the game's scripts. It keeps
// the live objects, calls their messages by name (Awake, OnEnable, Start, Update, LateUpdate,
// OnGUI, OnDisable, OnDestroy, trigger messages), runs Invoke and coroutines, clones prefabs with
// their references re-pointed, destroys at the end of the frame and loads scenes through the host.
// The host (example/) builds the assets and scenes and calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Where the game's log, sounds, URLs and service calls are printed.</summary>
		public static Action<string> Output = Console.WriteLine;

		/// <summary>Exceptions thrown by the game's messages; Unity logs them and goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>The host's scenes: a builder for a scene name, or null when there is none.</summary>
		public static Func<string, Action> SceneLoader;

		/// <summary>Raised by Reset so the other stand-ins can drop their state too.</summary>
		public static event Action Resetting;

		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<GameObject> pendingDestroy = new List<GameObject>();
		static readonly List<Component> pendingComponentDestroy = new List<Component>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;
		static int building;

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public float time;
			public float rate;
		}

		public static void Print(string line)
		{
			if (Output != null) Output(line);
		}

		/// <summary>A prefab asset: a template that never runs and is not found by FindObjectOfType.</summary>
		public static GameObject NewAsset(string name)
		{
			return new GameObject(name, true);
		}

		internal static void Register(GameObject go)
		{
			live.Add(go);
		}

		public static List<GameObject> LiveObjects()
		{
			return new List<GameObject>(live);
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) yield return mb;
			}
		}

		static void Subtree(GameObject go, List<GameObject> into, bool activeOnly)
		{
			if (activeOnly && !go.activeSelf) return;
			into.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Subtree(child.gameObject, into, activeOnly);
		}

		#region Lifecycle

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				CallMessage(mb, "Awake");
			}
			if (mb.enabled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnEnable");
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.isAsset || building > 0 || !c.gameObject.activeInHierarchy) return;
			Wake(mb);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.isAsset || go.IsDestroyed) return;
			List<GameObject> objects = new List<GameObject>();
			Subtree(go, objects, true);
			foreach (GameObject o in objects)
			{
				foreach (MonoBehaviour mb in Behaviours(o))
				{
					if (nowActive)
					{
						if (building == 0) Wake(mb);
					}
					else
					{
						StopCoroutines(mb);
						if (mb.awoken && mb.enabled) CallMessage(mb, "OnDisable");
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || mb.IsDestroyed || !mb.gameObject.activeInHierarchy) return;
			CallMessage(mb, mb.enabled ? "OnEnable" : "OnDisable");
		}

		/// <summary>Builds objects as a scene is built: every Awake runs after all of them exist.</summary>
		public static void BuildScene(Action build)
		{
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
			}
			if (building > 0) return;
			foreach (GameObject go in LiveObjects())
			{
				if (go.IsDestroyed || !go.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in Behaviours(go))
				{
					if (!mb.awoken) Wake(mb);
				}
			}
		}

		internal static void DestroyLater(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (!pendingDestroy.Contains(go)) pendingDestroy.Add(go);
			}
			else if (obj is Component && !pendingComponentDestroy.Contains((Component)obj))
			{
				pendingComponentDestroy.Add((Component)obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			// A Transform is removed here like any other component. Unity refuses to destroy a
			// Transform and logs an error instead.
			Component component = obj as Component;
			if (component != null)
			{
				MonoBehaviour mb = component as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnDisable");
					CallMessage(mb, "OnDestroy");
				}
				component.ownDestroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject go = (GameObject)obj;
			List<GameObject> objects = new List<GameObject>();
			Subtree(go, objects, false);
			if (!go.isAsset)
			{
				foreach (GameObject o in objects)
				{
					bool active = o.activeInHierarchy;
					foreach (MonoBehaviour mb in Behaviours(o))
					{
						if (mb.awoken && mb.enabled && active) CallMessage(mb, "OnDisable");
					}
				}
				foreach (GameObject o in objects)
				{
					foreach (MonoBehaviour mb in Behaviours(o))
					{
						if (mb.awoken) CallMessage(mb, "OnDestroy");
					}
				}
			}
			foreach (GameObject o in objects)
			{
				o.IsDestroyed = true;
				live.Remove(o);
			}
			go.transform.SetParentRaw(null);
		}

		#endregion

		#region Messages

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + "." + name + "/" + argCount;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount)
					{
						found = m;
						break;
					}
				}
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message by name on one component, most-derived declaration first.</summary>
		public static bool CallMessage(Component target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name, args.Length);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine((MonoBehaviour)target, routine);
			}
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Print("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		/// <summary>Sends a message to every script on an object, enabled or not, as Unity's physics does.</summary>
		internal static void SendToObject(GameObject go, string name, object arg)
		{
			if (go.IsDestroyed) return;
			foreach (MonoBehaviour mb in Behaviours(go))
			{
				if (!mb.IsDestroyed) CallMessage(mb, name, arg);
			}
		}

		#endregion

		#region Invoke and coroutines

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, name = name, time = Time.time + delay, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e)) continue;
				if (e.owner.IsDestroyed)
				{
					invokes.Remove(e);
					continue;
				}
				if (Time.time < e.time) continue;
				if (e.rate > 0) e.time += e.rate;
				else invokes.Remove(e);
				CallMessage(e.owner, e.name);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			routines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in routines)
			{
				if (co.owner == (object)owner) co.done = true;
			}
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Exceptions.Add(e);
					Print("Exception in coroutine of " + co.owner.GetType().Name + ": " + e);
					co.done = true;
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					co.stack.Push((IEnumerator)yielded);
					continue;
				}
				co.waitingFor = yielded;
				if (yielded is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)yielded).seconds;
				return;
			}
			co.done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.done || co.owner.IsDestroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				object w = co.waitingFor;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || co.lastFrame == Time.frameCount) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.resumeAt;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w is WWW) ready = ((WWW)w).isDone;
				else ready = true;
				if (ready) Advance(co);
			}
			routines.RemoveAll(co => co.done);
		}

		#endregion

		#region Clone

		/// <summary>Instantiate: copies the hierarchy and its serialized fields; references into the original point to the copy.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			Component originalComponent = original as Component;
			GameObject source = originalComponent != null ? originalComponent.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> sources = new List<GameObject>();
			Subtree(source, sources, false);
			building++;
			try
			{
				foreach (GameObject s in sources)
				{
					GameObject copy = new GameObject(s == source ? s.name + "(Clone)" : s.name);
					map[s] = copy;
					map[s.transform] = copy.transform;
					foreach (Component c in s.components)
					{
						if (c is Transform) continue;
						Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
						cc.gameObjectRef = copy;
						copy.components.Add(cc);
						map[c] = cc;
					}
				}
				foreach (GameObject s in sources)
				{
					GameObject copy = (GameObject)map[s];
					CopySerialized(s, copy, map);
					for (int i = 0; i < s.components.Count; i++) CopySerialized(s.components[i], copy.components[i], map);
					if (s != source) copy.transform.SetParentRaw((Transform)map[s.transform.parent]);
				}
			}
			finally
			{
				building--;
			}
			GameObject root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			if (building == 0)
			{
				List<GameObject> copies = new List<GameObject>();
				Subtree(root, copies, true);
				foreach (GameObject o in copies)
				{
					if (!o.activeInHierarchy) continue;
					foreach (MonoBehaviour mb in Behaviours(o))
					{
						if (!mb.awoken) Wake(mb);
					}
				}
			}
			return map[original];
		}

		static readonly Dictionary<Type, List<FieldInfo>> serializedFields = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> fields;
			if (serializedFields.TryGetValue(type, out fields)) return fields;
			fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (IsSerializableType(f.FieldType)) fields.Add(f);
				}
			}
			serializedFields[type] = fields;
			return fields;
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
			return IsSerializableElement(t);
		}

		static bool IsSerializableElement(Type t)
		{
			// Among non-Unity types, only [Serializable] structs count as serializable here. A
			// field whose type is a [Serializable] class is never copied by Clone, so the copy
			// keeps whatever its own constructor and field initializers gave it. Unity's
			// Instantiate copies such class fields.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false));
		}

		/// <summary>
		/// References are re-pointed only when they sit directly in a field, an array or a List. An
		/// Object reference inside a copied [Serializable] struct is left as it is, so it still
		/// points into the original hierarchy. Unity re-points references nested in serialized
		/// structs as well.
		/// </summary>
		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(MapValue(item, map));
				return copy;
			}
			return value;
		}

		static void CopySerialized(Object from, Object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				f.SetValue(to, MapValue(f.GetValue(from), map));
			}
		}

		#endregion

		#region Frame loop

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		/// <summary>Destroys what was not kept by DontDestroyOnLoad and has the host build the scene.</summary>
		public static void LoadScene(string name)
		{
			Action builder = SceneLoader == null ? null : SceneLoader(name);
			if (builder == null)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in LiveObjects())
			{
				if (!go.IsDestroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			}
			Application.loadedLevelName = name;
			Print("[scene] " + name);
			BuildScene(builder);
		}

		/// <summary>One frame of dt seconds: Start, Update, coroutines, invokes, physics, LateUpdate, OnGUI, end of frame.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			foreach (MonoBehaviour mb in Running(false))
			{
				if (mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy || mb.IsDestroyed) continue;
				mb.started = true;
				CallMessage(mb, "Start");
			}
			Call("Update");
			RunCoroutines(false);
			RunInvokes();
			// Physics advances here once a frame, using the whole frame's deltaTime, after Update,
			// coroutines and invokes. Unity steps physics and sends trigger messages on a fixed
			// timestep, before Update.
			Physics2D.Simulate(Time.deltaTime);
			Call("LateUpdate");
			GUI.BeginFrame();
			Call("OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			foreach (Component c in pendingComponentDestroy.ToArray()) DestroyNow(c);
			pendingComponentDestroy.Clear();
			foreach (GameObject go in pendingDestroy.ToArray()) DestroyNow(go);
			pendingDestroy.Clear();
			Input.EndFrame();
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		static List<MonoBehaviour> Running(bool startedOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in live)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && (!startedOnly || mb.started)) list.Add(mb);
				}
			}
			return list;
		}

		static void Call(string message)
		{
			foreach (MonoBehaviour mb in Running(true))
			{
				if (mb.enabled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy && FindMethod(mb.GetType(), message, 0) != null)
				{
					CallMessage(mb, message);
				}
			}
		}

		/// <summary>Drops every object and all engine state, as a fresh start of the player would.</summary>
		public static void Reset()
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.IsDestroyed && go.transform.parent == null) DestroyNow(go);
			}
			live.Clear();
			pendingDestroy.Clear();
			pendingComponentDestroy.Clear();
			invokes.Clear();
			routines.Clear();
			pendingScene = null;
			Exceptions.Clear();
			Time.Reset();
			Input.Reset();
			Physics2D.Reset();
			PlayerPrefs.DeleteAll();
			Application.Reset();
			if (Resetting != null) Resetting();
		}

		#endregion
	}
}
