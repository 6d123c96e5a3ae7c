// The stand-in's own host API (not Unity's; headless, for running the game's scripts): scene registry, frame loop, typed commands, `show`, reset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        internal static string pendingScene;
        internal static string activeScene = "";

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void Tick()
        {
            Time.frameCount++;
            Time.timeD += FrameTime;
            List<MonoBehaviour> starts = Engine.pendingStart;
            Engine.pendingStart = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in starts)
            {
                b.startQueued = false;
                if (!b.destroyed && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Engine.Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Engine.behaviours.ToArray())
            {
                if (!b.destroyed && b.started && b.isActiveAndEnabled)
                {
                    Engine.Call(b, "Update");
                }
            }
            Engine.RunCoroutines();
            Engine.RunDestroys();
            LoadPendingScene();
            foreach (LayoutGroup g in Engine.Walk(true, false).SelectMany(go => go.GetComponents<LayoutGroup>()).Where(g => g.enabled))
            {
                g.Rebuild();
            }
        }

        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (name == null || !scenes.TryGetValue(name, out Action build))
            {
                if (name != null)
                {
                    Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered");
                }
                return;
            }
            Engine.roots.Where(go => !go.dontDestroy).ToList().ForEach(Engine.DestroyNow);
            activeScene = name;
            Engine.pendingWake = new List<MonoBehaviour>();
            List<MonoBehaviour> wake = Engine.pendingWake;
            try
            {
                build();
            }
            finally
            {
                Engine.pendingWake = null;
                wake.ForEach(b => b.deferred = false);
            }
            wake.ForEach(Engine.Sync);
            Engine.RunDestroys();
        }

        public static void Wait(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0; n--)
            {
                Tick();
            }
        }

        // click/hover/leave NAME, hold NAME SECONDS, drag NAME [onto] ONTO, wait SECONDS, show, quit.
        public static bool Execute(string command, TextWriter output)
        {
            string[] w = command.Trim().Split(' ', 2);
            if (w[0].Length == 0)
            {
                return true;
            }
            string rest = w.Length > 1 ? w[1].Trim() : "";
            int last = rest.LastIndexOf(' ');
            int onto = rest.IndexOf(" onto ", StringComparison.Ordinal);
            int cut = onto >= 0 ? onto : rest.IndexOf(' ');
            float seconds = float.TryParse(w[0] == "wait" ? rest : rest.Substring(last + 1), NumberStyles.Float, Inv, out float s) ? s : -1;
            string error = w[0] switch
            {
                "quit" => "",
                "click" => Send<IPointerClickHandler>(Find(rest), (h, e) => h.OnPointerClick(e)) ? null : rest,
                "hover" => Hover(Find(rest), true) ? null : rest,
                "leave" => Hover(Find(rest), false) ? null : rest,
                "hold" when last > 0 && seconds >= 0 => Hold(Find(rest.Substring(0, last)), seconds) ? null : rest.Substring(0, last),
                "drag" when cut > 0 => Drag(rest.Substring(0, cut), rest.Substring(cut + (onto >= 0 ? 6 : 1)).Trim()),
                "wait" when seconds >= 0 => Do(() => Wait(seconds)),
                "show" => Do(() => output.Write(Show())),
                _ => $"error: cannot run '{command.Trim()}'"
            };
            if (error == "")
            {
                return false;
            }
            if (error != null)
            {
                output.WriteLine(error.StartsWith("error: ") ? error : $"error: no active object '{error}'");
            }
            Tick();
            return true;
        }

        private static string Do(Action action)
        {
            action();
            return null;
        }

        private static List<T> Handlers<T>(GameObject go) => go.components.OfType<T>().Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).ToList();

        private static GameObject Target<T>(GameObject go)
        {
            Transform t = go.transform;
            while (t != null && Handlers<T>(t.gameObject).Count == 0)
            {
                t = t.parent;
            }
            return t?.gameObject;
        }

        private static PointerEventData Pointer(Vector2 position)
        {
            Input.mousePosition = position;
            return new PointerEventData(EventSystem.current) { position = position, pressPosition = position };
        }

        private static bool Send<T>(GameObject go, Action<T, PointerEventData> call, PointerEventData data = null)
        {
            if (go == null)
            {
                return false;
            }
            data ??= Pointer(Centre(go));
            GameObject target = Target<T>(go);
            if (target != null)
            {
                Handlers<T>(target).ForEach(h => call(h, data));
            }
            return true;
        }

        private static bool Hover(GameObject go, bool enter)
        {
            if (go != null && (enter ? Target<IPointerEnterHandler>(go) : Target<IPointerExitHandler>(go)) == null && go.GetComponent<Collider2D>() != null)
            {
                Input.mousePosition = enter ? Centre(go) : Input.mousePosition;
                Handlers<MonoBehaviour>(go).ForEach(b => Engine.Call(b, enter ? "OnMouseEnter" : "OnMouseExit"));
                return true;
            }
            return enter ? Send<IPointerEnterHandler>(go, (h, e) => h.OnPointerEnter(e)) : Send<IPointerExitHandler>(go, (h, e) => h.OnPointerExit(e));
        }

        private static bool Hold(GameObject go, float seconds)
        {
            PointerEventData data = go != null ? Pointer(Centre(go)) : null;
            bool found = Send<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e), data);
            if (found)
            {
                Wait(seconds);
                Send<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e), data);
            }
            return found;
        }

        private static string Drag(string name, string onto)
        {
            GameObject go = Find(name), to = Find(onto);
            if (go == null || to == null)
            {
                return go == null ? name : onto;
            }
            Vector2 start = Centre(go), end = Centre(to);
            GameObject target = Target<IDragHandler>(go) ?? Target<IBeginDragHandler>(go) ?? go;
            PointerEventData data = Pointer(start);
            Send<IBeginDragHandler>(target, (h, e) => h.OnBeginDrag(e), data);
            for (int i = 1; i <= 10; i++)
            {
                Tick();
                Vector2 p = Vector2.Lerp(start, end, i / 10f);
                data.delta = p - data.position;
                data.position = p;
                Input.mousePosition = p;
                Send<IDragHandler>(target, (h, e) => h.OnDrag(e), data);
            }
            Send<IEndDragHandler>(target, (h, e) => h.OnEndDrag(e), data);
            return null;
        }

        private static Vector2 Centre(GameObject go)
        {
            Transform t = go.transform;
            Vector2 c = t is RectTransform rt ? rt.rect.center : Vector2.zero;
            return (Vector2)t.position + c * (Vector2)t.lossyScale;
        }

        private static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

        public static GameObject Find(string nameOrPath)
        {
            string wanted = "/" + nameOrPath.Replace("(Clone)", "");
            return Engine.Walk(true, true).FirstOrDefault(go => ("/" + Path(go).Replace("(Clone)", "")).EndsWith(wanted, StringComparison.Ordinal));
        }

        private static string F(float v, string format)
        {
            string s = v.ToString(format, Inv);
            return s.StartsWith("-") && s.Trim('-', '0', '.').Length == 0 ? s.Substring(1) : s;
        }

        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in Engine.Walk(true, true))
            {
                sb.Append(Path(go));
                Graphic g = go.GetComponent<Graphic>();
                g = g != null && g.enabled ? g : null;
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                sr = sr != null && sr.enabled ? sr : null;
                if (g is TMP_Text text)
                {
                    sb.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
                }
                Sprite sprite = g is Image img ? img.sprite : sr?.sprite;
                if (sprite != null)
                {
                    sb.Append(" sprite=").Append(sprite.name);
                }
                Color? color = g != null ? g.color : sr?.color;
                if (color is Color c)
                {
                    sb.Append($" color=({F(c.r, "F2")},{F(c.g, "F2")},{F(c.b, "F2")},{F(c.a, "F2")})");
                }
                foreach (AudioSource source in go.GetComponents<AudioSource>())
                {
                    sb.Append($" clip={source.clip?.name} volume={F(source.volume, "F2")}").Append(source.isPlaying ? " playing" : "");
                }
                if (go.GetComponent<VideoPlayer>() is VideoPlayer video)
                {
                    sb.Append($" video={video.clip?.name}").Append(video.isPlaying ? " playing" : "");
                }
                if (go.GetComponent<ParticleSystem>() is ParticleSystem ps)
                {
                    sb.Append($" rate={ps.emission.rateOverTime.ToString(Inv)} speed={ps.main.simulationSpeed.ToString(Inv)}");
                }
                string angle = F((go.transform.localEulerAngles.z % 360f + 540f) % 360f - 180f, "F1");
                sb.Append(angle != "0.0" ? $" angle={angle}" : "");
                string scale = F(go.transform.localScale.x, "F2");
                sb.Append(scale != "1.00" ? $" scale={scale}" : "");
                Vector3 p = go.transform.position;
                sb.Append($" pos=({F(p.x, "F1")},{F(p.y, "F1")})\n");
            }
            return sb.ToString();
        }

        public static void Reset()
        {
            try
            {
                Engine.roots.ToList().ForEach(Engine.DestroyNow);
            }
            finally
            {
                Engine.roots.Clear();
                Engine.behaviours.Clear();
                Engine.coroutines.Clear();
                Engine.pendingDestroy.Clear();
                Engine.pendingStart.Clear();
                Engine.pendingWake = null;
                scenes.Clear();
                pendingScene = null;
                activeScene = "";
                Time.timeD = 0;
                Time.frameCount = 0;
                Time.timeScale = 1f;
                Random.Reset();
                Input.mousePosition = Vector3.zero;
                EventSystem.current = null;
                PlayerPrefs.cache = null;
            }
        }
    }
}
