// Stand-in for Unity's Camera, Sprite, renderers, Animator and audio (no engine here): an orthographic camera with
// Unity's screen and viewport conversions; blank sprites; animator states whose normalizedTime grows by time x
// speed (one-second clips, no art); audio sources that keep their clip and playing state (no sound device).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (Behaviour b in Engine.behaviours)
                {
                    if (b is Camera c && !c.destroyed && c.enabled && c.go.Live && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public float aspect
        {
            get { return (float)pixelWidth / pixelHeight; }
        }

        /// <summary>
        /// The conversions always use the orthographic formulas and ignore the orthographic flag,
        /// while Unity uses a perspective projection when that flag is false.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((d.x / (orthographicSize * aspect) + 1f) / 2f * pixelWidth, (d.y / orthographicSize + 1f) / 2f * pixelHeight, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 d = new Vector3((position.x / pixelWidth * 2f - 1f) * orthographicSize * aspect, (position.y / pixelHeight * 2f - 1f) * orthographicSize, position.z);
            return transform.position + transform.rotation * d;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public int sortingOrder;
        public int sortingLayerID;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public string sortingLayerName
        {
            get { return sortingLayerID >= 0 && sortingLayerID < SortingLayer.layers.Count ? SortingLayer.layers[sortingLayerID] : ""; }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public float normalizedTime { get; internal set; }

        /// <summary>
        /// Only the bare state name matches. Unity's IsName also accepts the full "Layer.State"
        /// path.
        /// </summary>
        public bool IsName(string name)
        {
            return state == name;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state the controller enters on enable (the scene sets it; art is not here).</summary>
        public string defaultState = "Idle";
        public float speed = 1f;
        [NonSerialized] AnimatorStateInfo current;
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// The layer argument is ignored. Unity's default normalizedTime is negative infinity,
        /// which keeps the current time, whereas here the default of 0 always restarts the state
        /// from its beginning.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            current = new AnimatorStateInfo { state = stateName, normalizedTime = normalizedTime };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return current;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        internal void Rebind()
        {
            Play(defaultState);
        }

        internal void Advance(float dt)
        {
            current.normalizedTime += dt * speed;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] public float time;
        [NonSerialized] bool playing;

        /// <summary>Host-side record of PlayOneShot calls, as there is no sound device.</summary>
        [NonSerialized] public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = clip != null;
            time = 0f;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        /// <summary>
        /// The clip is only recorded and volumeScale is ignored. A null clip is dropped silently,
        /// where Unity logs an error.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null)
            {
                oneShots.Add(oneShot);
            }
        }

        internal void Advance(float dt)
        {
            if (playing && isActiveAndEnabled)
            {
                time += dt;
                if (!loop && time >= clip.length)
                {
                    playing = false;
                }
            }
        }
    }
}
