// Stand-in for the Unity engine: the host's side. It builds and starts a scene, sends the
// messages of Unity's life cycle, steps frames (input, FixedUpdate, physics, Update, coroutines)
// and plays the user's mouse, key and UI clicks. Used by the example and the tests only.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static bool started, inEndOfFrame;
        internal static bool mouseDown, mouseUp, escape;
        internal static GameObject pointerTarget;
        static bool pressQueued, releaseQueued, escapeQueued;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Raised when a new scene is begun: a fresh launch of the application.</summary>
        public static event Action Cleared;

        /// <summary>The prefs file: the prefs are loaded from it at once, and saved to it (none: kept in memory only).</summary>
        public static string PrefsFile { get => PlayerPrefs.FilePath; set => PlayerPrefs.FilePath = value; }

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool HasQuit { get; internal set; }

        /// <summary>Every game object of the scene (prefabs and resources left out), in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.FindAll(o => o.inScene);

        /// <summary>Forgets the old scene and begins building a new one; nothing is called while building.</summary>
        public static void NewScene(int screenWidth = 1280, int screenHeight = 720)
        {
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            coroutines = new List<Coroutine>();
            touching.Clear();
            Resources.assets.Clear();
            frame = 0;
            started = HasQuit = false;
            pressQueued = releaseQueued = escapeQueued = mouseDown = mouseUp = escape = false;
            pointerTarget = null;
            Time.time = 0;
            Time.timeScale = 1;
            Screen.width = screenWidth;
            Screen.height = screenHeight;
            EventSystem.current = null;
            Social.Active = null;
            Cleared?.Invoke();
        }

        /// <summary>Marks a built object as an asset (a prefab): kept out of the scene.</summary>
        public static T Asset<T>(T asset) where T : Object
        {
            if (asset is GameObject go) go.isAsset = true;
            return asset;
        }

        /// <summary>Registers an asset for Resources.Load under the path.</summary>
        public static void Resource(string path, Object asset) => Resources.assets[path] = Asset(asset);

        /// <summary>Awake and OnEnable for the scene's objects in creation order, then their Start.</summary>
        public static void StartScene()
        {
            started = true;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.inScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b) Activate(b);
                }
            }
            RunStarts();
        }

        internal static void Activate(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            foreach (Component c in root.components.ToArray())
            {
                if (c is MonoBehaviour b) Activate(b);
            }
            foreach (Transform child in root.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Activate(MonoBehaviour b)
        {
            if (!started || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.enableSent && b.gameObject.activeInHierarchy)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                coroutines.ForEach(r => { if (r.owner == b) r.done = true; });
                Disable(b);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (!started || !go.inScene || wasActive == go.activeInHierarchy) return;
            if (wasActive) Deactivate(go);
            else Activate(go);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!started || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Activate(b);
            else Disable(b);
        }

        /// <summary>OnDisable, once for each OnEnable.</summary>
        static void Disable(MonoBehaviour b)
        {
            if (!b.enableSent) return;
            b.enableSent = false;
            Send(b, "OnDisable");
        }

        static bool Running(MonoBehaviour b) => b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.awoken && Running(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        /// <summary>Sends a message to every running behaviour (all scene behaviours when toAll).</summary>
        internal static void Broadcast(string message, object argument = null, bool toAll = false)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (toAll ? b.gameObject.inScene : b.started && Running(b)) Send(b, message, argument);
            }
        }

        /// <summary>Calls the method of that name, whatever its access, logging what it throws.</summary>
        internal static void Send(Component target, string message, object argument = null)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length <= 1) { method = m; break; }
                    }
                }
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>Runs a coroutine up to its next yield and notes what it waits for.</summary>
        internal static void Advance(Coroutine c)
        {
            try
            {
                if (c.done || !c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogError(e);
                return;
            }
            object current = c.routine.Current;
            c.yieldFrame = frame;
            c.endOfFrame = current is WaitForEndOfFrame;
            c.yieldedAtEndOfFrame = inEndOfFrame;
            c.waitFor = current as Coroutine;
            c.resumeTime = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.endOfFrame != endOfFrame) continue;
                bool ready = endOfFrame
                    ? c.yieldFrame < frame || !c.yieldedAtEndOfFrame
                    : c.yieldFrame < frame && Time.time >= c.resumeTime - 1e-4f && (c.waitFor == null || c.waitFor.done);
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            inEndOfFrame = false;
        }

        /// <summary>One frame of 1/60 s: input, FixedUpdate, physics, Update, coroutines, end of frame.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !HasQuit; i++)
            {
                frame++;
                Time.deltaTime = FrameTime * Time.timeScale;
                Time.time += Time.deltaTime;
                mouseDown = pressQueued;
                mouseUp = releaseQueued;
                escape = escapeQueued;
                pressQueued = releaseQueued = escapeQueued = false;
                if (pointerTarget != null) SendPointer();
                RunStarts();
                Broadcast("FixedUpdate");
                Physics();
                Broadcast("Update");
                ResumeCoroutines(false);
                ResumeCoroutines(true);
            }
        }

        /// <summary>Steps frames for the given seconds.</summary>
        public static void Wait(float seconds) => Step(Mathf.FloorToInt(seconds / FrameTime + 0.5f));

        /// <summary>Presses the mouse away from the UI, for one frame.</summary>
        public static void Press() { pressQueued = true; Step(); }

        /// <summary>Releases the mouse, for one frame.</summary>
        public static void Release() { releaseQueued = true; Step(); }

        /// <summary>Hits Escape (the back key), for one frame.</summary>
        public static void Escape() { escapeQueued = true; Step(); }

        /// <summary>
        /// Clicks a UI object: mouse down over it for one frame, then up for one frame. Returns false,
        /// doing nothing, when it is inactive or a Selectable that is not interactable.
        /// </summary>
        public static bool Click(GameObject target)
        {
            var selectable = target.GetComponent<UI.Selectable>();
            if (!target.activeInHierarchy || (selectable != null && !selectable.interactable)) return false;
            pointerTarget = target;
            Press();
            Release();
            pointerTarget = null;
            return true;
        }

        static void SendPointer()
        {
            var data = new PointerEventData(EventSystem.current);
            foreach (Component c in pointerTarget.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || !Running(b)) continue;
                if (mouseDown && c is IPointerDownHandler down) down.OnPointerDown(data);
                if (mouseUp && c is IPointerClickHandler click) click.OnPointerClick(data);
            }
        }

        static void Physics()
        {
            float dt = Time.deltaTime;
            foreach (GameObject go in objects.ToArray())
            {
                var body = go.GetComponent<Rigidbody2D>();
                if (body == null || !go.inScene || !go.activeInHierarchy || !body.IsAwake()) continue;
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * dt);
                go.transform.position += (Vector3)(body.velocity * dt);
            }

            var colliders = new List<Collider2D>();
            foreach (GameObject go in objects)
            {
                if (!go.inScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col && col.enabled) colliders.Add(col);
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a.bounds, b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    SendTrigger(a, b);
                    SendTrigger(b, a);
                }
            }
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

        static void SendTrigger(Collider2D self, Collider2D other)
        {
            foreach (Component c in self.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour b && Running(b)) Send(b, "OnTriggerEnter2D", other);
            }
        }
    }
}
