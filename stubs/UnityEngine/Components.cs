// Stand-in for Unity's built-in components and assets (headless, for running the game's scripts): audio, particles, camera, sprites, colliders, canvas, video; they only keep the state the code sets.
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = m_Clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private float m_RateOverTime = 10f;
        [SerializeField] private float m_SimulationSpeed = 1f;
        [SerializeField] private float m_Time;

        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);
        public float time { get => m_Time; set => m_Time = value; }
        public bool isPlaying { get; private set; }

        public void Simulate(float t)
        {
            m_Time = t;
            isPlaying = false;
        }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct EmissionModule
        {
            private readonly ParticleSystem ps;

            internal EmissionModule(ParticleSystem ps) => this.ps = ps;

            public float rateOverTime { get => ps.m_RateOverTime; set => ps.m_RateOverTime = value; }
        }

        public struct MainModule
        {
            private readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps) => this.ps = ps;

            public float simulationSpeed { get => ps.m_SimulationSpeed; set => ps.m_SimulationSpeed = value; }
        }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        public static Camera main => Engine.Walk(true, false).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float scaleFactor = 1f;

        internal override void OnAdded()
        {
            if (transform is RectTransform rt)
            {
                rt.sizeDelta = new Vector2(Screen.width, Screen.height);
                rt.pivot = new Vector2(0.5f, 0.5f);
                rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
        public bool ignoreParentGroups;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }

    public class VideoPlayer : Behaviour
    {
        [SerializeField] private VideoClip m_Clip;

        public VideoClip clip { get => m_Clip; set => m_Clip = value; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = m_Clip != null;
        public void Stop() => isPlaying = false;
    }
}
