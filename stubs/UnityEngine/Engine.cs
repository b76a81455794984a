// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs itself. The host
// (the example and the tests) calls RunFrame / RunSeconds, builds scenes on SceneManager.sceneLoaded
// and makes prefabs with Prefab. Every frame lasts a fixed 1/60 s, so runs are repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;

        /// <summary>Forgets every object, coroutine, input and saved state held in memory.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); toDestroy.Clear();
            building = 0;
            Time.Reset(); Input.Clear(); Debug.messages.Clear(); PlayerPrefs.Reload(); Screen.Reset(); Application.Reset();
            SceneManager.Reset();
            Vuforia.TrackerManager.Reset();
            AssetBundleManager.Reset();
            Random.InitState(0);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset);
        }

        /// <summary>Builds objects without waking them, then wakes them all, as a scene loads.</summary>
        internal static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null).ToList()) Wake(go);
        }

        /// <summary>An object outside the scene that Instantiate copies, as a prefab asset.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.isAsset = true;
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>Awake and OnEnable for new components; with reenable, OnEnable for the others.</summary>
        internal static void Wake(GameObject go, bool reenable = false)
        {
            if (building > 0 || !go.activeInHierarchy || go.transform.root.gameObject.isAsset) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                    if (mb.enabled) Send(mb, "OnEnable");
                }
                else if (reenable && mb.enabled) Send(mb, "OnEnable");
            }
            foreach (Transform child in go.transform) if (child.gameObject.active) Wake(child.gameObject, reenable);
        }

        internal static void Disable(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>())
            {
                StopCoroutines(mb, null);
                if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
            }
            foreach (Transform child in go.transform) if (child.gameObject.active) Disable(child.gameObject);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message method if the script has it; an exception is logged, as Unity does.</summary>
        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo method = FindMethod(mb.GetType(), message);
            if (method == null || method.GetParameters().Length > 0) return;
            // A message method that returns IEnumerator, such as an IEnumerator Start, is called,
            // but its enumerator is dropped, so its body never runs. Unity starts such a method as
            // a coroutine.
            try { method.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        #region Serialized fields

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        /// <summary>Fills null serialized fields as Unity does for a component made in a scene.</summary>
        internal static void FillSerialized(object target, int depth)
        {
            // Nesting stops after eight levels (depth 0 to 7). Unity's serializer allows a depth
            // of 10.
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string)) value = string.Empty;
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t)) value = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(target, value);
                }
                if (IsSerializableClass(t)) FillSerialized(value, depth + 1);
            }
        }

        #endregion

        #region Instantiate

        internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try { copy = CopyTree(source, null, map); }
            finally { building--; }
            copy.name = source.name + "(Clone)";
            // Every field that is not readonly is copied, private non-serialized ones too, and
            // those keep the same reference rather than a deep copy. Unity's Instantiate copies
            // only serialized fields and leaves the rest at their initial values.
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                foreach (FieldInfo f in CopiedFields(pair.Key.GetType()))
                    f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map, IsSerialized(f)));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
            }
            foreach (Transform child in source.transform) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) yield return f;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool deep)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (!deep || value == null) return value;
            Type t = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, true), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, true));
                return copy;
            }
            if (!IsSerializableClass(t)) return value;
            object instance = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(instance, CopyValue(f.GetValue(value), map, IsSerialized(f)));
            return instance;
        }

        #endregion

        #region Destroy

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            if (obj) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (!(obj is GameObject) && !(obj is Component)) { obj.destroyed = true; return; }
            if (obj is Component c && !(obj is Transform))
            {
                // A removed component only has its coroutines stopped and gets neither OnDisable
                // nor OnDestroy. Unity sends those messages to a script it destroys.
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            if (go.activeInHierarchy) Disable(go);
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>()) if (mb.awoken) Send(mb, "OnDestroy");
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (Component component in go.components) component.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName)))
                co.done = true;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            co.waitingOn = co.routine.Current;
            co.resumeFrame = Time.frameCount + 1;
            if (co.waitingOn is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
        }

        static bool Ready(Coroutine co)
        {
            if (co.done || co.waitingOn is WaitForEndOfFrame || Time.frameCount < co.resumeFrame) return false;
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= co.resumeTime;
                case Coroutine inner: return inner.done;
                case WWW www: return www.isDone;
                case AsyncOperation op: return op.isDone;
                // Any other yielded value, a bare IEnumerator included, resumes the coroutine on
                // the next frame without running that enumerator. Unity runs a yielded IEnumerator
                // as a nested coroutine and waits for it to finish.
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !co.owner) { co.done = true; continue; }
                if (endOfFrame ? co.waitingOn is WaitForEndOfFrame : Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        #endregion

        #region Frames

        /// <summary>One frame: scene loading, Start, Update, coroutines, end of frame, destruction.</summary>
        public static void RunFrame()
        {
            Time.Advance();
            SceneManager.Tick();
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
            {
                if (!mb || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            // Only Start and Update are sent in a frame. LateUpdate and FixedUpdate, which Unity
            // calls every frame or physics step, are never called.
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started).ToList())
                if (mb && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "Update");
            RunCoroutines(false);
            RunCoroutines(true);
            foreach (Object obj in toDestroy.ToList()) DestroyNow(obj);
            toDestroy.Clear();
            Input.Clear();
        }

        public static void RunSeconds(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !Application.quitRequested; i++) RunFrame();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken);
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad and builds the new scene.</summary>
        internal static void LoadNow(string sceneName)
        {
            foreach (GameObject go in objects.Where(g => !g.transform.root.gameObject.persistent && g.transform.parent == null).ToList())
                DestroyNow(go);
            SceneManager.activeScene = new Scene { name = sceneName };
            Build(() => SceneManager.RaiseLoaded());
        }

        #endregion
    }
}
