// Stand-in for the Unity engine: built-in components. Nothing is drawn, sounded or simulated
// beyond the state kept here; sizes in world units are set by the host (blank placeholder art).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Assumes an orthographic camera looking along z with no rotation, where Unity also
        /// handles perspective and rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((p.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float v) ? v : 0f;
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
    }

    public class Renderer : Component
    {
        /// <summary>The placeholder's size in world units, before scaling.</summary>
        public Vector2 size = Vector2.one;
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Bounds bounds => new Bounds(transform.position, Sized(size, transform.lossyScale));

        internal static Vector3 Sized(Vector2 size, Vector3 scale) =>
            new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), 0f);
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds => new Bounds(transform.position, Renderer.Sized(size, transform.lossyScale));
    }

    public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public Vector2 velocity;
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        bool awake = true;

        public bool IsAwake() => awake;
        public void WakeUp() => awake = true;

        public void Sleep()
        {
            awake = false;
            velocity = Vector2.zero;
        }

        /// <summary>
        /// Force mode scales by Time.deltaTime here, whereas Unity's physics applies it over the
        /// fixed time step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            awake = true;
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
        }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly HashSet<int> triggers = new HashSet<int>();
        int state;

        /// <summary>A stable hash of the name (FNV-1a).</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name) h = (h ^ ch) * 16777619;
            return (int)h;
        }

        public void SetBool(int id, bool value) => bools[id] = value;
        public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;
        /// <summary>
        /// Triggers stay set until ResetTrigger because no state machine consumes them, while in
        /// Unity a transition that uses one resets it.
        /// </summary>
        public void SetTrigger(int id) => triggers.Add(id);
        public void ResetTrigger(int id) => triggers.Remove(id);
        /// <summary>
        /// Only records the hash: layer and normalizedTime are ignored, and
        /// GetCurrentAnimatorStateInfo returns it for any layer, while Unity runs a state machine
        /// per layer.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) => state = stateNameHash;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = state };
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get => system.durationField; set => system.durationField = value; }
        }

        [SerializeField] float durationField = 1f;
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule { system = this };

        public void Play(bool withChildren = true) => Each(withChildren, p => p.isPlaying = true);
        public void Stop(bool withChildren = true) => Each(withChildren, p => p.isPlaying = false);
        /// <summary>
        /// Does nothing, while Unity's Clear removes the live particles.
        /// </summary>
        public void Clear(bool withChildren = true) { }

        void Each(bool withChildren, System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) action(p);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays nothing: a clip counts as playing for its length, or until Stop when it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;
        float volumeField = 1f, endTime;
        bool started;

        public float volume { get => volumeField; set => volumeField = Mathf.Clamp01(value); }
        public bool isPlaying => started && (loop || Time.time < endTime);

        public void Play() => PlayDelayed(0f);
        public void PlayOneShot(AudioClip oneShot) => Begin(0f, oneShot);
        public void PlayDelayed(float delay) => Begin(delay, clip);
        public void Stop() => started = false;

        void Begin(float delay, AudioClip played)
        {
            started = true;
            endTime = Time.time + delay + (played != null ? played.length : 0f);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}
