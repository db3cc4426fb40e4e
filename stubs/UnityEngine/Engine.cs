// Stand-in for Unity's player loop: the lifecycle messages, coroutines, Invoke, Instantiate and
// Destroy. The host calls Engine.Frame() once a frame; nothing here draws anything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<Component> live = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;

        /// <summary>A root object kept out of the scene (no callbacks or physics for it; its clones join the scene),
        /// with these components; with RectTransform among them it is a UI prefab.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            bool rect = Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t));
            GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.prefab = true;
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) go.AddComponent(t);
            return go;
        }

        /// <summary>Drops every object, callback and static engine state (a new scene).</summary>
        public static void Reset()
        {
            foreach (GameObject go in AllGameObjects().ToList()) go.destroyed = true;
            foreach (Component c in live) c.destroyed = true;
            live.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
            fixedAccumulator = 0f;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Application.isQuitting = false;
        }

        public static IEnumerable<GameObject> AllGameObjects() { return live.Where(c => c is Transform && !c.destroyed).Select(c => c.gameObject); }
        public static IEnumerable<T> FindObjectsOfType<T>() where T : Object
        {
            foreach (Component c in live.ToList())
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
                if (c is T t) yield return t;
                else if (typeof(T) == typeof(GameObject) && c is Transform) yield return (T)(Object)c.gameObject;
            }
        }

        /// <summary>Runs one frame of deltaTime seconds (before timeScale).</summary>
        public static void Frame(float deltaTime)
        {
            RunStarts();
            fixedAccumulator += deltaTime * Time.timeScale;
            // There is no upper bound on fixed steps per frame: a long deltaTime runs every
            // FixedUpdate it owes, whereas Unity caps the catch-up with Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
        }

        /// <summary>Sends a message to every live behaviour (as Unity does with OnApplicationQuit).</summary>
        public static void Broadcast(string message)
        {
            foreach (Component c in live.ToList())
                if (c is Behaviour b && b.started && b.isActiveAndEnabled) Send(b, message);
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (Component c in live.ToList())
                    if (c is Behaviour b && b.awoken && !b.started && b.isActiveAndEnabled)
                    {
                        b.started = true; again = true;
                        Send(b, "Start");
                    }
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a method by name, as Unity's messages do; an exception is printed and the frame goes on.</summary>
        public static object Send(Component target, string message, object argument = null)
        {
            MethodInfo m = Method(target.GetType(), message);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator routine) return StartCoroutine((MonoBehaviour)target, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour b && b.isActiveAndEnabled) Send(b, message, argument);
        }

        internal static void ComponentAdded(Component c)
        {
            Register(c);
            if (c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Register(Component c)
        {
            live.Add(c);
            if (c is Collider col) Physics.colliders.Add(col);
            if (c is Rigidbody rb) Physics.bodies.Add(rb);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void HierarchyActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (GameObject g in Subtree(go).ToList())
                foreach (Component c in g.components.ToList())
                {
                    if (!(c is Behaviour b) || c.destroyed) continue;
                    if (now) Wake(b);
                    else if (b.awoken && b.enabled)
                    {
                        Send(b, "OnDisable");
                        if (b is MonoBehaviour mb) StopCoroutines(mb);
                    }
                }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.selfActive)
                    foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            doomed.Add((obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (var d in doomed.ToList())
            {
                if (d.at > Time.time) continue;
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform falls through to the last branch and is only flagged destroyed while its
            // GameObject stays, whereas Unity refuses to destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is Behaviour b && b.awoken && b.enabled) Send(b, "OnDisable");
                foreach (Component c in go.components.ToList()) RemoveComponent(c);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                go.destroyed = true;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                RemoveComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void RemoveComponent(Component c)
        {
            if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
            c.destroyed = true;
            live.Remove(c);
            if (c is Collider col) Physics.colliders.Remove(col);
            if (c is Rigidbody rb) Physics.bodies.Remove(rb);
            coroutines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(i => i.target == c);
        }

        // ---- Invoke ----
        internal static void Invoke(MonoBehaviour target, string method, float delay) { invokes.Add((target, method, Time.time + delay)); }
        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.target) Send(i.target, i.method);
            }
        }

        // ---- Coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner)) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is Coroutine inner) return inner.done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && Ready(co, endOfFrame)) Step(co);
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null;
            while (!co.done && co.stack.Count > 0)
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; break; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                if (y is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
                return;
            }
            co.done = true;
        }

        // ---- Instantiate ----
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Action<Transform> place) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            clone.selfActive = false;
            Transform st = source.transform, ct = clone.transform;
            ct.localPosition = st.position; ct.localRotation = st.rotation; ct.localScale = st.lossyScale;
            if (parent != null)
            {
                ct.SetParent(parent, worldPositionStays);
                if (!worldPositionStays) { ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale; }
            }
            place?.Invoke(ct);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) Register(c);
            if (source.selfActive) clone.SetActive(true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            Transform st = source.transform;
            GameObject clone = st is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            if (map.Count == 0) clone.name += "(Clone)";
            clone.tag = source.tag; clone.layer = source.layer; clone.selfActive = source.selfActive;
            Transform ct = clone.transform;
            if (st is RectTransform srt && ct is RectTransform rt)
            {
                rt.anchoredPosition = srt.anchoredPosition; rt.sizeDelta = srt.sizeDelta;
                rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot;
            }
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            map[source] = clone; map[st] = ct;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = clone;
                if (c is Behaviour b) ((Behaviour)cc).enabledRaw = b.enabled;
                clone.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.parentTransform = ct;
                ct.children.Add(cg.transform);
            }
            return clone;
        }

        static bool Serialized(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            return engineType || f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, engine)) f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            // Delegates are handed to the clone as they are, whereas Unity does not serialize
            // delegate fields, so there a clone keeps its own initial value.
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(Remap(e, map));
                return copy;
            }
            // A reference to a class not marked Serializable is shared with the original, whereas
            // Unity does not serialize such a field, so there the clone keeps its own initial
            // value.
            if (!t.IsSerializable && !t.IsValueType) return value;
            object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.FieldType.IsPrimitive) f.SetValue(clone, Remap(f.GetValue(value), map));
            return clone;
        }
    }
}
