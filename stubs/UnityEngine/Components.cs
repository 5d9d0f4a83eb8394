// Stand-in for Unity: plain physics, animation, sound, camera, UI and scene-loading components with
// only the members that the game's scripts, the example and the tests call. It is not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Moved by its velocity every frame and slowed by its drag; mass 1.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;

        /// <summary>
        /// Changes the velocity by the force over one physics step.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity += force * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Every collider is a circle around its object's position, moved by its offset.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 center => transform.position + Transform.Turn(offset, transform.eulerAngles.z);
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    /// <summary>
    /// Remembers its parameters and the last state played.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string playing;

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public void Play(string stateName)
        {
            playing = stateName;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>
    /// Remembers the clip that it last played and how many times it played; it plays for the
    /// clip's length.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public AudioClip played;
        public int plays;
        private float playedAt;

        public bool isPlaying => played && Time.time < playedAt + played.length;

        public void Play()
        {
            played = clip;
            plays++;
            playedAt = Time.time;
        }
    }

    public class ParticleSystem : Component
    {
        internal bool emitting = true;

        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get => system.emitting;
                set => system.emitting = value;
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// A plain projection: one screen unit a world unit, the camera at the origin.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position - transform.position;
        }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        private float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>
    /// Loads a scene at the end of the frame: everything but the objects kept by DontDestroyOnLoad is
    /// destroyed, then the builder that the host registered for the build index lays out the scene.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static int loaded = -1;
        private static int? pending;
        private static AsyncOperation operation;

        public static void Register(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = loaded };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return operation = new AsyncOperation();
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            loaded = pending.Value;
            pending = null;
            foreach (GameObject go in Engine.scene.ToArray())
            {
                if (!go.transform.root.gameObject.keptOnLoad)
                {
                    Engine.DestroyNow(go);
                }
            }
            if (builders.TryGetValue(loaded, out Action build))
            {
                Engine.Layout(build);
            }
            if (operation != null)
            {
                operation.isDone = true;
                operation = null;
            }
        }

        internal static void Reset()
        {
            builders.Clear();
            loaded = -1;
            pending = null;
            operation = null;
        }
    }
}
