// Stand-in for the engine's scene and player loop: the objects in the scene, messages by name,
// activation, Instantiate's copy of a hierarchy, deferred Destroy and one frame's order.
// Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    internal static class Scene
    {
        internal class PendingInvoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
        internal static int frameCount;

        /// <summary>Awake once, then OnEnable while the component is enabled on an active object.</summary>
        internal static void Wake(Component c)
        {
            if (!c.awake)
            {
                c.awake = true;
                Messages.Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.Live)
                Messages.Call(c, "OnEnable");
        }

        internal static void ActivityChanged(GameObject go, bool was)
        {
            if (go.isAsset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                // Awake may deactivate its own object.
                if (!go.Live) return;
                if (!c.destroyed) Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.Live) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awake && c is Behaviour b && b.enabled) Messages.Call(c, "OnDisable");
                Coroutines.RemoveAll(co => co.owner == c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            Objects.Remove(go);
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }

        internal static void MarkDestroyed(GameObject go)
        {
            Objects.Remove(go);
            go.destroyed = true;
            foreach (Component c in go.components.ToArray())
            {
                if (c.awake) Messages.Call(c, "OnDestroy");
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void Register(GameObject go)
        {
            go.isAsset = false;
            Objects.Add(go);
            foreach (Transform child in go.transform.children) Register(child.gameObject);
        }

        /// <summary>
        /// Copies the hierarchy with its components and serialized fields; references to objects
        /// inside the copied hierarchy point to their copies. The copy is named "name(Clone)".
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component component ? component.gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject copy = CloneTree(source, map, sources);
            foreach (Component c in sources)
                SerializedFields.Copy(c, (Component)map[c], map);
            copy.name = source.name + "(Clone)";

            if (parent != null) parent.AttachChild(copy.transform);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (parent == null || !parent.gameObject.isAsset)
            {
                Register(copy);
                if (copy.activeInHierarchy) Activate(copy);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.active = source.active;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                if (c is Transform) copy.components[0] = made;
                else copy.components.Add(made);
                map[c] = made;
                sources.Add(c);
            }
            foreach (Transform child in source.transform.children)
                copy.transform.AttachChild(CloneTree(child.gameObject, map, sources).transform);
            return copy;
        }

        internal static void FlushDestroys()
        {
            while (PendingDestroy.Count > 0)
            {
                Object[] batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    if (obj.destroyed) continue;
                    if (obj is GameObject go)
                    {
                        if (go.Live) Deactivate(go);
                        go.transform.Detach();
                        MarkDestroyed(go);
                    }
                    else if (obj is Component c)
                    {
                        if (c.awake && c.gameObject.Live && c is Behaviour b && b.enabled)
                            Messages.Call(c, "OnDisable");
                        c.gameObject.components.Remove(c);
                        c.destroyed = true;
                    }
                    else
                    {
                        obj.destroyed = true;
                    }
                }
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects.ToArray())
                if (go.Live)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (!mb.destroyed && mb.gameObject.Live) Messages.Call(mb, method, args);
        }

        /// <summary>
        /// One frame: Start where due, rigidbodies, Update, due Invoke calls, coroutines, tweens, the
        /// camera callbacks, then the frame's Destroy calls.
        /// </summary>
        internal static void Frame()
        {
            frameCount++;
            // Every frame lasts a fixed 1/60 second times timeScale here, unlike the engine, where
            // deltaTime follows the real frame time.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started || !mb.enabled || mb.destroyed || !mb.gameObject.Live) continue;
                mb.started = true;
                Messages.Call(mb, "Start");
            }

            // Bodies move by their velocity alone once per frame, unlike the engine's physics,
            // which runs on its own fixed step with collisions.
            foreach (GameObject go in Objects.ToArray())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null && go.Live) go.transform.position += body.velocity * Time.deltaTime;
            }

            // Only Update is sent in this frame; FixedUpdate and LateUpdate, which the engine also
            // sends, never are.
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.Live) Messages.Call(mb, "Update");

            foreach (PendingInvoke due in Invokes.ToArray())
            {
                if (due.Due > Time.time || !Invokes.Remove(due)) continue;
                if (!due.Owner.destroyed) Messages.Call(due.Owner, due.Method);
            }

            foreach (Coroutine co in Coroutines.ToArray())
                if (co.startFrame < frameCount && Coroutines.Contains(co)) co.Step();
            Coroutines.RemoveAll(co => co.Done);

            DOTween.Tick(Time.deltaTime);

            foreach (GameObject go in Objects.ToArray())
            {
                Camera camera = go.GetComponent<Camera>();
                if (camera == null || !camera.enabled || !go.Live) continue;
                foreach (Component c in go.components.ToArray()) Messages.Call(c, "OnPreCull");
                foreach (Component c in go.components.ToArray()) Messages.Call(c, "OnPostRender");
            }

            FlushDestroys();
            if (frameCount == 1) RemoteSettings.RaiseUpdated();
            Input.down = Input.up = false;
        }
    }

    /// <summary>Calls a method by name, public or not, as the engine sends its messages.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> Cache = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Find(Type type, string name, int argCount)
        {
            MethodInfo found;
            if (Cache.TryGetValue((type, name, argCount), out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && (ps.Length == argCount || argCount == 0 && Array.TrueForAll(ps, p => p.HasDefaultValue)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            Cache[(type, name, argCount)] = found;
            return found;
        }

        /// <summary>False when the target has no such method. An exception is logged, as the engine does.</summary>
        internal static bool Call(object target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name, args.Length);
            if (method == null) return false;
            if (args.Length == 0)
                args = Array.ConvertAll(method.GetParameters(), p => p.DefaultValue);
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            Console.WriteLine("Exception: " + e);
            EngineHost.Errors.Add(e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>Which fields the engine keeps with an object: public or [SerializeField] ones of a kept type.</summary>
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, List<FieldInfo>> Cache = new Dictionary<Type, List<FieldInfo>>();

        static bool Kept(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays of arrays and lists of lists count as kept here, though the engine does not
            // serialize them.
            if (t.IsArray) return Kept(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Kept(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // Any struct counts as kept here, unlike the engine, which keeps a struct of the
            // program's own only when it is marked [Serializable].
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields;
            if (Cache.TryGetValue(type, out fields)) return fields;
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Kept(f.FieldType))
                        fields.Add(f);
            Cache[type] = fields;
            return fields;
        }

        /// <summary>Arrays, lists and strings are never null, and a curve is a new curve, as the loader leaves them.</summary>
        internal static void FillDefaults(object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.FieldType.IsValueType) continue;
                if (f.FieldType.IsArray) f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(string)) f.SetValue(target, string.Empty);
                else if (!typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(target, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static void Copy(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object copied;
            if (value is Object o && map.TryGetValue(o, out copied)) return copied;
            if (value is Array array)
            {
                Array made = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) made.SetValue(Remap(array.GetValue(i), map), i);
                return made;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList made = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) made.Add(Remap(item, map));
                return made;
            }
            // A kept class instance is shared between original and copy here, unlike the engine's
            // Instantiate, which gives the copy its own instance.
            return value;
        }
    }
}
