// Stand-in only (no Unity counterpart): the frame loop that does Unity's part. It keeps the live objects, calls
// Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy (found by reflection), runs coroutines, raises
// `tick` for per-frame stand-ins, has TriggerContacts report the frame's 2D trigger touches, performs
// end-of-frame destroys, clones for Instantiate, and fills null serialized fields with blank placeholders as
// Unity's scene/prefab loader would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // [Serializable]/[NonSerialized] are what Unity's serializer reads

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Raised once per frame after Update, coroutines and LateUpdate, with Time.deltaTime.</summary>
		public static event Action<float> tick;

		/// <summary>Raised by reset(), so other stand-ins can drop their own state (tweens, pools ...).</summary>
		public static event Action resetAction;

		private const int MaxWireDepth = 4;

		internal static GameObject s_constructingFor;
		internal static bool s_assetMode;
		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();
		private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		private static readonly List<Type> s_wiring = new List<Type>();
		private static int s_wireDepth;

		// ---------------------------------------------------------------- frames

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void step()
		{
			Time.advance();
			Input.beginFrame();
			UnityEngine.SceneManagement.SceneManager.completePending();

			MonoBehaviour[] behaviours = s_behaviours.ToArray();
			foreach (MonoBehaviour b in behaviours)
			{
				if (!runnable(b) || b.m_started) continue;
				b.m_started = true;
				send(b, "Start");
			}
			// Those enabled while the others update, as Unity does, take part from the next frame.
			MonoBehaviour[] updating = Array.FindAll(behaviours, b => runnable(b) && b.m_started);
			// Only Start, Update and LateUpdate are sent in the frame loop. FixedUpdate is never
			// called here, while Unity calls it on its fixed physics step.
			foreach (MonoBehaviour b in updating) if (runnable(b)) send(b, "Update");
			runCoroutines(false);
			foreach (MonoBehaviour b in behaviours) if (runnable(b) && b.m_started) send(b, "LateUpdate");
			if (tick != null)
			{
				try { tick(Time.deltaTime); }
				catch (Exception e) { Debug.LogException(e); }
			}
			// Trigger touches are reported here after LateUpdate and tick. Unity delivers its
			// OnTrigger messages during the physics step, before Update.
			TriggerContacts.update();
			runCoroutines(true);
			processDestroys();
			s_behaviours.RemoveAll(b => b.m_destroyed);
			Input.endFrame();
		}

		/// <summary>Runs frames for p_seconds of unscaled time (stops early when Application.Quit was called).</summary>
		public static void run(float p_seconds)
		{
			int frames = (int)Math.Ceiling(p_seconds * 60f - 0.0001f);
			for (int i = 0; i < frames && !Application.quitRequested; i++) step();
		}

		/// <summary>Tests: forgets every object, coroutine and pending destroy, and resets time, input and scenes.</summary>
		public static void reset()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			Time.reset();
			Input.reset();
			Resources.reset();
			PlayerPrefs.forget();
			UnityEngine.SceneManagement.SceneManager.reset();
			Application.quitRequested = false;
			if (resetAction != null) resetAction();
		}

		private static bool runnable(MonoBehaviour b)
		{
			return !b.m_destroyed && b.m_awoken && b.enabled && b.m_gameObject.activeInHierarchy;
		}

		// ---------------------------------------------------------------- messages

		private static MethodInfo findMessage(Type p_type, string p_name, Type p_argumentType)
		{
			string key = p_type.AssemblyQualifiedName + ":" + p_name + ":" + p_argumentType;
			MethodInfo found;
			if (s_messages.TryGetValue(key, out found)) return found;
			Type[] parameters = p_argumentType == null ? Type.EmptyTypes : new[] { p_argumentType };
			for (Type t = p_type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(p_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				if (found != null) break;
			}
			s_messages[key] = found;
			return found;
		}

		internal static void send(Component p_target, string p_message) { send(p_target, p_message, null, null); }

		/// <summary>Calls p_message on p_target when its class has it, with p_argument when p_argumentType is given.</summary>
		internal static void send(Component p_target, string p_message, Type p_argumentType, object p_argument)
		{
			MonoBehaviour b = p_target as MonoBehaviour;
			if (ReferenceEquals(b, null)) return;
			MethodInfo m = findMessage(b.GetType(), p_message, p_argumentType);
			if (m == null) return;
			try
			{
				// Any message that returns an IEnumerator is run as a coroutine here. Unity runs
				// only some messages, such as Start, that way, and not Awake or Update.
				object result = m.Invoke(b, p_argumentType == null ? null : new[] { p_argument });
				IEnumerator routine = result as IEnumerator;
				if (routine != null) startCoroutine(b, routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}

		/// <summary>Stand-in only: the player leaves the game; the live behaviours hear OnApplicationFocus(false), as
		/// Unity tells them when the app goes to the background or closes.</summary>
		public static void quit()
		{
			// Only OnApplicationFocus(false) is sent here. When an app closes, Unity also sends
			// OnApplicationQuit, which this method does not send.
			foreach (MonoBehaviour b in s_behaviours.ToArray()) if (runnable(b)) send(b, "OnApplicationFocus", typeof(bool), false);
		}

		// ---------------------------------------------------------------- objects

		internal static void register(GameObject p_go)
		{
			p_go.m_asset = s_assetMode;
			if (s_assetMode) return;
			p_go.m_scene = UnityEngine.SceneManagement.SceneManager.activeSceneName;
			s_objects.Add(p_go);
		}

		internal static Component construct(Type p_type, GameObject p_go)
		{
			GameObject previous = s_constructingFor;
			s_constructingFor = p_go;
			try
			{
				Component c = (Component)Activator.CreateInstance(p_type, true);
				c.m_gameObject = p_go;
				return c;
			}
			finally { s_constructingFor = previous; }
		}

		internal static Component addComponent(GameObject p_go, Type p_type, bool p_wire = true)
		{
			if (p_type == null || !typeof(Component).IsAssignableFrom(p_type) || p_type.IsAbstract)
			{
				Debug.LogError("AddComponent: " + p_type + " is not a component type that can be added");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(p_type)) return p_go.transform;
			foreach (RequireComponent req in p_type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && Object.isNull(p_go.GetComponent(t))) addComponent(p_go, t);
			}
			Component c = construct(p_type, p_go);
			p_go.m_components.Add(c);
			// Unity's AddComponent leaves object-reference fields null. This stub fills null
			// serialized fields with placeholders unless p_wire is false.
			if (p_wire) wire(c, c.gameObject);
			refreshComponent(c);
			return c;
		}

		/// <summary>Calls Awake/OnEnable/OnDisable on the components of p_go and its children whose state changed.</summary>
		internal static void refresh(GameObject p_go)
		{
			foreach (Component c in p_go.m_components.ToArray()) refreshComponent(c);
			foreach (Transform child in p_go.transform.m_children.ToArray()) refresh(child.gameObject);
		}

		internal static void refreshComponent(Component c)
		{
			if (c.m_destroyed || c.m_gameObject.m_asset) return;
			if (!c.m_gameObject.activeInHierarchy)
			{
				if (c.m_enabledCalled)
				{
					c.m_enabledCalled = false;
					stopCoroutine(c as MonoBehaviour, null, null);
					send(c, "OnDisable");
				}
				return;
			}
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				MonoBehaviour b = c as MonoBehaviour;
				if (!ReferenceEquals(b, null)) s_behaviours.Add(b);
				send(c, "Awake");
				if (c.m_destroyed || !c.m_gameObject.activeInHierarchy) return;
			}
			Behaviour behaviour = c as Behaviour;
			bool wanted = ReferenceEquals(behaviour, null) || behaviour.enabled;
			if (wanted && !c.m_enabledCalled)
			{
				c.m_enabledCalled = true;
				send(c, "OnEnable");
			}
			else if (!wanted && c.m_enabledCalled)
			{
				c.m_enabledCalled = false;
				send(c, "OnDisable");
			}
		}

		internal static T[] findAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (go is T g) { list.Add(g); continue; }
				foreach (Component c in go.m_components) if (!c.m_destroyed && c is T found) list.Add(found);
			}
			return list.ToArray();
		}

		internal static Transform transformOf(Object p_obj)
		{
			GameObject go = p_obj as GameObject;
			if (!ReferenceEquals(go, null)) return go.transform;
			Component c = p_obj as Component;
			return ReferenceEquals(c, null) ? null : c.transform;
		}

		internal static void dontDestroyOnLoad(Object p_target)
		{
			Transform t = transformOf(p_target);
			if (!ReferenceEquals(t, null)) t.root.gameObject.m_scene = "DontDestroyOnLoad";
		}

		/// <summary>All live root objects of a scene (used when the scene is unloaded).</summary>
		internal static List<GameObject> rootsOfScene(string p_scene)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_objects)
				if (!go.m_destroyed && ReferenceEquals(go.transform.m_parent, null) && go.m_scene == p_scene) list.Add(go);
			return list;
		}

		// ---------------------------------------------------------------- destroy

		internal static void destroy(Object p_obj, float p_delay)
		{
			if (Object.isNull(p_obj)) return;
			s_destroyQueue.Add(new KeyValuePair<Object, float>(p_obj, Time.time + Math.Max(0f, p_delay)));
		}

		private static void processDestroys()
		{
			List<KeyValuePair<Object, float>> due = s_destroyQueue.FindAll(e => e.Value <= Time.time + 0.00001f);
			s_destroyQueue.RemoveAll(e => e.Value <= Time.time + 0.00001f);
			foreach (KeyValuePair<Object, float> e in due) destroyNow(e.Key);
		}

		internal static void destroyNow(Object p_obj)
		{
			if (Object.isNull(p_obj)) return;
			GameObject go = p_obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				List<GameObject> tree = new List<GameObject>();
				collectTree(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_components.ToArray()) disable(c);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_components.ToArray())
					{
						if (c.m_awoken) send(c, "OnDestroy");
						c.m_destroyed = true;
					}
				go.transform.setParentInternal(null);
				foreach (GameObject g in tree)
				{
					g.m_destroyed = true;
					s_objects.Remove(g);
				}
				return;
			}
			Component comp = p_obj as Component;
			if (!ReferenceEquals(comp, null))
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				disable(comp);
				if (comp.m_awoken) send(comp, "OnDestroy");
				comp.m_destroyed = true;
				comp.m_gameObject.m_components.Remove(comp);
				return;
			}
			p_obj.m_destroyed = true;
		}

		private static void disable(Component c)
		{
			if (!c.m_enabledCalled) return;
			c.m_enabledCalled = false;
			stopCoroutine(c as MonoBehaviour, null, null);
			send(c, "OnDisable");
		}

		private static void collectTree(GameObject p_go, List<GameObject> p_list)
		{
			p_list.Add(p_go);
			foreach (Transform child in p_go.transform.m_children) collectTree(child.gameObject, p_list);
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine startCoroutine(MonoBehaviour p_owner, IEnumerator p_routine)
		{
			if (p_routine == null) return null;
			if (!p_owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + p_owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(p_owner, p_routine);
			s_coroutines.Add(co);
			advance(co);
			return co;
		}

		internal static void stopCoroutine(MonoBehaviour p_owner, Coroutine p_co, IEnumerator p_routine)
		{
			if (ReferenceEquals(p_owner, null)) return;
			foreach (Coroutine co in s_coroutines)
			{
				if (co.m_owner != (object)p_owner) continue;
				if (p_co != null && co != p_co) continue;
				if (p_routine != null && co.m_root != p_routine) continue;
				co.m_done = true;
			}
		}

		private static void advance(Coroutine co)
		{
			co.m_wait = null;
			co.m_frame = Time.frameCount;
			while (!co.m_done)
			{
				if (co.m_stack.Count == 0) { co.m_done = true; return; }
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_done = true;
					return;
				}
				if (!more) { co.m_stack.Pop(); continue; }
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { co.m_stack.Push(nested); continue; }
				co.m_wait = y;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) co.m_until = Time.time + w.m_seconds;
				return;
			}
		}

		private static void runCoroutines(bool p_endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy) { co.m_done = true; continue; }
				object w = co.m_wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = p_endOfFrame;
				else if (p_endOfFrame || co.m_frame >= Time.frameCount) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.m_until - 0.00001f;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else if (w is Coroutine) ready = ((Coroutine)w).m_done;
				else ready = true;
				// Any other yield value, WaitForFixedUpdate included, resumes on the next frame
				// here. Unity resumes WaitForFixedUpdate only after its next fixed physics step.
				if (ready) advance(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---------------------------------------------------------------- instantiate

		internal static Object instantiate(Object p_original, Transform p_parent, bool p_setPosition, Vector3 p_position, Quaternion p_rotation)
		{
			if (Object.isNull(p_original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = p_original as GameObject;
			Component sourceComponent = p_original as Component;
			if (ReferenceEquals(sourceGo, null) && ReferenceEquals(sourceComponent, null))
			{
				Object copy = p_original.cloneShallow();
				copy.name = p_original.name + "(Clone)";
				return copy;
			}
			if (ReferenceEquals(sourceGo, null)) sourceGo = sourceComponent.gameObject;

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			bool previousAsset = s_assetMode;
			s_assetMode = false;
			GameObject clone;
			try { clone = cloneStructure(sourceGo, null, map, sources); }
			finally { s_assetMode = previousAsset; }
			clone.name = sourceGo.name + "(Clone)";
			foreach (Component src in sources)
			{
				Component dst = (Component)map[src];
				foreach (FieldInfo f in serializedFields(src.GetType(), false))
					f.SetValue(dst, cloneValue(f.GetValue(src), map, 0));
			}
			foreach (Component src in sources)
			{
				Component dst = (Component)map[src];
				// Serialized fields that are still null after copying get placeholders here,
				// whereas a Unity clone keeps those references null.
				wire(dst, dst.gameObject);
			}
			if (!Object.isNull(p_parent)) clone.transform.setParentInternal(p_parent);
			if (p_setPosition)
			{
				clone.transform.position = p_position;
				clone.transform.rotation = p_rotation;
			}
			refresh(clone);
			return ReferenceEquals(sourceComponent, null) ? clone : (Object)map[sourceComponent];
		}

		private static GameObject cloneStructure(GameObject p_source, Transform p_parent, Dictionary<object, object> p_map, List<Component> p_sources)
		{
			GameObject go = new GameObject(p_source.name);
			go.m_activeSelf = p_source.m_activeSelf;
			go.tag = p_source.tag;
			go.layer = p_source.layer;
			go.m_placeholder = p_source.m_placeholder;
			if (!ReferenceEquals(p_parent, null)) go.transform.setParentInternal(p_parent);
			go.transform.copyFrom(p_source.transform);
			p_map[p_source] = go;
			p_map[p_source.transform] = go.transform;
			foreach (Component c in p_source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = construct(c.GetType(), go);
				go.m_components.Add(copy);
				Behaviour b = c as Behaviour;
				if (!ReferenceEquals(b, null) && !b.enabled) ((Behaviour)copy).enabledSilently(false);
				p_map[c] = copy;
				p_sources.Add(c);
			}
			foreach (Transform child in p_source.transform.m_children)
				cloneStructure(child.gameObject, go.transform, p_map, p_sources);
			return go;
		}

		private static object cloneValue(object p_value, Dictionary<object, object> p_map, int p_depth)
		{
			if (p_value == null) return null;
			object mapped;
			if (p_value is Object)
				return p_map.TryGetValue(p_value, out mapped) ? mapped : p_value;
			Type type = p_value.GetType();
			if (type.IsValueType || p_value is string || p_depth > 8) return p_value;
			Array array = p_value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(cloneValue(array.GetValue(i), p_map, p_depth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)p_value) copy.Add(cloneValue(item, p_map, p_depth + 1));
				return copy;
			}
			if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in serializedFields(type, false))
					f.SetValue(copy, cloneValue(f.GetValue(p_value), p_map, p_depth + 1));
				return copy;
			}
			return p_value;
		}

		// ---------------------------------------------------------------- placeholder wiring

		/// <summary>The serialized fields of a type as Unity sees them: public or [SerializeField], instance, not
		/// readonly/const/[NonSerialized], no delegates; p_forWiring also leaves out [HideInInspector].</summary>
		internal static FieldInfo[] serializedFields(Type p_type, bool p_forWiring)
		{
			FieldInfo[] all;
			if (!s_fields.TryGetValue(p_type, out all))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = p_type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
						if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
						// Unity serializes no dictionaries, sets or other generic collections but List<T>.
						if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() != typeof(List<>)) continue;
						list.Add(f);
					}
				}
				all = list.ToArray();
				s_fields[p_type] = all;
			}
			if (!p_forWiring) return all;
			return Array.FindAll(all, f => !f.IsDefined(typeof(HideInInspector), true));
		}

		/// <summary>Fills the null serialized fields of p_target (a component or a [Serializable] object carried
		/// by p_owner) with blank placeholders, as a scene or prefab file would.</summary>
		internal static void wire(object p_target, GameObject p_owner)
		{
			Type type = p_target.GetType();
			s_wiring.Add(type);
			try
			{
				foreach (FieldInfo f in serializedFields(type, true))
				{
					if (f.GetValue(p_target) != null) continue;
					// Where Unity leaves a missing reference null, this fills it with one of
					// several things: a blank object, a placeholder prefab, a part already made
					// for the same screen, or a list or array holding up to 16 blank art objects.
					object value = placeholder(f.FieldType, f.Name, p_owner);
					if (value != null) f.SetValue(p_target, value);
				}
			}
			finally { s_wiring.RemoveAt(s_wiring.Count - 1); }
		}

		/// <summary>A field named "...Prefab" holds a prefab, not a part of the scene: a blank placeholder prefab
		/// (kept out of the live scene, like Resources') carrying the field's component and the one whose class
		/// the name gives ("m_flashlightPagePrefab" also carries FlashlightPage).</summary>
		private static object prefabPlaceholder(Type p_type, string p_name)
		{
			string name = p_name.StartsWith("m_") ? p_name.Substring(2) : p_name;
			name = name.Substring(0, name.Length - "Prefab".Length);
			name = name.Length > 0 ? char.ToUpperInvariant(name[0]) + name.Substring(1) : name;
			GameObject prefab = Resources.Load<GameObject>(name);
			prefab.m_placeholder = true;
			if (p_type == typeof(GameObject)) return prefab;
			Component component = prefab.GetComponent(p_type);
			if (component != null) return component;
			bool previousAsset = s_assetMode;
			s_assetMode = true;
			try { return addComponent(prefab, p_type); }
			finally { s_assetMode = previousAsset; }
		}

		/// <summary>A screen's parts that another part of the same screen refers to are one object in the scene:
		/// a game component already made as a placeholder part of this screen (not a direct part of p_owner itself,
		/// whose own fields are separate parts) serves the new reference too. The screen is the hierarchy under the
		/// nearest object that is not a placeholder.</summary>
		private static Component sharedPart(Type p_type, GameObject p_owner)
		{
			if (p_type.Assembly == typeof(Engine).Assembly) return null;
			Transform screen = p_owner.transform;
			while (screen.gameObject.m_placeholder && !ReferenceEquals(screen.parent, null)) screen = screen.parent;
			foreach (Component c in screen.gameObject.GetComponentsInChildren<Component>(true))
			{
				if (c.GetType() != p_type || !c.gameObject.m_placeholder) continue;
				if (ReferenceEquals(c.transform.parent, p_owner.transform)) continue;
				return c;
			}
			return null;
		}

		private const int ArtSheetLength = 16;

		/// <summary>A list or array of art (sprites, textures) is missing art: a sheet of blank placeholders, long
		/// enough for the frames and states that the art stands for. Any other list starts empty.</summary>
		private static System.Collections.ArrayList artSheet(Type p_element, string p_name)
		{
			System.Collections.ArrayList sheet = new System.Collections.ArrayList();
			bool isArt = typeof(Object).IsAssignableFrom(p_element) && !typeof(Component).IsAssignableFrom(p_element) && p_element != typeof(GameObject);
			for (int i = 0; isArt && i < ArtSheetLength; i++)
			{
				object blank = placeholder(p_element, p_name + i, null);
				if (blank == null) break;
				sheet.Add(blank);
			}
			return sheet;
		}

		private static object toList(System.Collections.ArrayList p_sheet, Type p_listType)
		{
			System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(p_listType);
			foreach (object item in p_sheet) list.Add(item);
			return list;
		}

		private static object placeholder(Type p_type, string p_name, GameObject p_owner)
		{
			if (p_type == typeof(string)) return "";
			if (p_type.IsArray) return artSheet(p_type.GetElementType(), p_name).ToArray(p_type.GetElementType());
			if (p_type.IsGenericType && p_type.GetGenericTypeDefinition() == typeof(List<>)) return toList(artSheet(p_type.GetGenericArguments()[0], p_name), p_type);
			if (p_type.IsAbstract || p_type.IsInterface || p_type.IsValueType || p_type.ContainsGenericParameters) return null;
			bool isGameObject = p_type == typeof(GameObject);
			bool isComponent = typeof(Component).IsAssignableFrom(p_type);
			if (isGameObject || isComponent)
			{
				if (s_wireDepth >= MaxWireDepth) return null;
				// A part referring back to a part being made above it (a menu's slot container to its menu) is that object.
				if (isComponent && s_wiring.Contains(p_type)) return sharedPart(p_type, p_owner);
				if (p_name.EndsWith("Prefab")) return prefabPlaceholder(p_type, p_name);
				Component shared = isComponent ? sharedPart(p_type, p_owner) : null;
				if (shared != null) return shared;
				bool previousAsset = s_assetMode;
				s_assetMode = p_owner.m_asset;
				GameObject child;
				try { child = new GameObject(isComponent ? p_type.Name : p_name); }
				finally { s_assetMode = previousAsset; }
				child.m_placeholder = true;
				child.transform.setParentInternal(p_owner.transform);
				if (isGameObject) return child;
				s_wireDepth++;
				try { return addComponent(child, p_type); }
				finally { s_wireDepth--; }
			}
			bool isAsset = typeof(Object).IsAssignableFrom(p_type);
			bool isSerializable = (p_type.Attributes & TypeAttributes.Serializable) != 0;
			if (!isAsset && (!isSerializable || s_wireDepth >= MaxWireDepth || s_wiring.Contains(p_type))) return null;
			if (p_type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			object instance;
			try { instance = Activator.CreateInstance(p_type, true); }
			catch (Exception) { return null; }
			if (isAsset) { ((Object)instance).name = p_name; return instance; }
			s_wireDepth++;
			try { wire(instance, p_owner); }
			finally { s_wireDepth--; }
			return instance;
		}
	}
}
