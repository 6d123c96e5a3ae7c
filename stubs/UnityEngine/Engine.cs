// Stand-in for Unity's native runtime (headless, for running the game's scripts): scene roots, lifecycle messages, coroutines, destruction, cloning and serializer defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static int nextId;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> pendingWake;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static GameObject GoOf(Object o) => o as GameObject ?? (o as Component)?.gameObject;

        internal static List<GameObject> Walk(bool activeOnly, bool skipHidden)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in roots.ToArray())
            {
                Collect(go, list, activeOnly, skipHidden);
            }
            return list;
        }

        internal static void Collect(GameObject go, List<GameObject> list, bool activeOnly, bool skipHidden)
        {
            if (activeOnly && !go.active || skipHidden && (go.hideFlags & HideFlags.HideInHierarchy) != 0)
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, list, activeOnly, skipHidden);
            }
        }

        private static List<Component> Tree(GameObject root, List<GameObject> gos)
        {
            Collect(root, gos, false, false);
            var comps = new List<Component>();
            gos.ForEach(go => comps.AddRange(go.components));
            return comps;
        }

        internal static object New(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static Component Create(GameObject go, Type type)
        {
            var c = (Component)New(type);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
            }
            c.OnAdded();
            return c;
        }

        internal static void Call(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = m;
            }
            if (m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine)
            {
                b.StartCoroutine(routine);
            }
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (pendingWake != null)
                {
                    b.deferred = true;
                    pendingWake.Add(b);
                }
                else
                {
                    Sync(b);
                }
            }
        }

        internal static void Sync(MonoBehaviour b)
        {
            if (b.destroyed || b.deferred || b.gameObject == null)
            {
                return;
            }
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool on = b.awoken && !b.destroyed && b.isActiveAndEnabled;
            if (on && !b.enabledCalled)
            {
                b.enabledCalled = true;
                Call(b, "OnEnable");
                if (!b.started && !b.startQueued)
                {
                    b.startQueued = true;
                    pendingStart.Add(b);
                }
            }
            else if (!on && b.enabledCalled)
            {
                b.enabledCalled = false;
                Call(b, "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy)
            {
                b.StopAllCoroutines();
            }
        }

        internal static void SyncTree(GameObject root)
        {
            foreach (Component c in Tree(root, new List<GameObject>()))
            {
                if (c is MonoBehaviour b)
                {
                    Sync(b);
                }
            }
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch
            {
                Stop(c);
                throw;
            }
            if (!more)
            {
                Stop(c);
            }
            else if (!c.done)
            {
                c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.timeD + w.seconds - 1e-4 : double.MinValue;
            }
        }

        internal static void Stop(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && Time.frameCount > c.lastFrame && Time.timeD >= c.resumeAt)
                {
                    c.lastFrame = Time.frameCount;
                    Step(c);
                }
            }
        }

        internal static void RunDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
                return;
            }
            var gos = new List<GameObject>();
            List<Component> comps = o is GameObject root ? Tree(root, gos) : new List<Component> { (Component)o };
            var mbs = comps.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c);
            mbs.FindAll(b => b.enabledCalled).ForEach(b =>
            {
                b.enabledCalled = false;
                Call(b, "OnDisable");
            });
            mbs.FindAll(b => b.awoken).ForEach(b => Call(b, "OnDestroy"));
            mbs.ForEach(b => b.StopAllCoroutines());
            behaviours.RemoveAll(mbs.Contains);
            comps.ForEach(c => c.destroyed = true);
            gos.ForEach(go => go.destroyed = true);
            (o as Component)?.gameObject.components.Remove((Component)o);
            (o as GameObject)?.transform.Detach();
            o.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)New(so.GetType());
                map[so] = copy;
                CopyFields(so, copy, map, 0);
                copy.name = so.name + "(Clone)";
                ApplyDefaults(copy, 0);
                return copy;
            }
            GameObject src = GoOf(original) ?? throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject clone = CloneTree(src, map);
            clone.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            clone.transform.parentT = parent;
            if (parent != null)
            {
                parent.children.Add(clone.transform);
            }
            else
            {
                roots.Add(clone);
            }
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                clone.transform.rotation = rotation.Value;
            }
            List<Component> comps = Tree(clone, new List<GameObject>());
            comps.ForEach(c => ApplyDefaults(c, 0));
            comps.ForEach(Wake);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform) { active = src.active, hideFlags = src.hideFlags };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c != src.transform)
                {
                    map[c] = Create(go, c.GetType());
                }
            }
            foreach (Transform child in src.transform.children)
            {
                Transform t = CloneTree(child.gameObject, map).transform;
                t.parentT = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        private static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool reference = f.IsDefined(typeof(SerializeReference), true);
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || reference || f.IsDefined(typeof(SerializeField), true))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (reference || CanSerialize(f.FieldType, true)))
                    {
                        list.Add(f);
                    }
                }
            }
            return fieldCache[type] = list;
        }

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static bool IsPlainClass(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);

        private static bool CanSerialize(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlainClass(t))
            {
                return true;
            }
            if (t.IsValueType)
            {
                return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
            }
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1)
            {
                return CanSerialize(t.GetElementType(), false);
            }
            return allowCollection && IsList(t) && CanSerialize(t.GetGenericArguments()[0], false);
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out object m) ? m : o;
            }
            if (v is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                }
                return r;
            }
            if (IsList(v.GetType()))
            {
                var r = (IList)New(v.GetType());
                foreach (object item in (IList)v)
                {
                    r.Add(CopyValue(item, map, depth + 1));
                }
                return r;
            }
            if (IsPlainClass(v.GetType()) && depth < 10)
            {
                object r = New(v.GetType());
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return v;
        }

        internal static void ApplyDefaults(object obj, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                object v = f.GetValue(obj);
                Type t = f.FieldType;
                if (v == null && !f.IsDefined(typeof(SerializeReference), true))
                {
                    if (t == typeof(string))
                    {
                        v = "";
                    }
                    else if (t.IsArray)
                    {
                        v = Array.CreateInstance(t.GetElementType(), 0);
                    }
                    else if (IsList(t) || IsPlainClass(t) && depth < 7)
                    {
                        v = New(t);
                    }
                    f.SetValue(obj, v);
                }
                if (v != null && IsPlainClass(v.GetType()) && depth < 7)
                {
                    ApplyDefaults(v, depth + 1);
                }
            }
        }
    }
}
