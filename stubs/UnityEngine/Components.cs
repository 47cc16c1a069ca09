// Stand-in for the engine's built-in components and assets (Camera, AudioSource, Animator, Rigidbody,
// Collider, renderers, Material, Sprite, Canvas, AnimationCurve): plain objects that keep their
// values; nothing is drawn or played. Not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Scene.Objects)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.activeInHierarchy && go.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        /// <summary>There is no sound device here: playing does nothing.</summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Animator : Behaviour
    {
        /// <summary>There are no animation clips here: a trigger plays nothing.</summary>
        public void SetTrigger(string name)
        {
        }
    }

    /// <summary>Moved by its velocity each frame; no gravity, no collision detection.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>A contact with another object, handed to OnCollisionEnter.</summary>
    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }

    public class Renderer : Component
    {
        private Material _material;

        public Material material
        {
            get
            {
                if (_material == null) _material = new Material();
                return _material;
            }
            set { _material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            foreach (KeyValuePair<string, Color> pair in source._colors)
                _colors[pair.Key] = pair.Value;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            _colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return _colors.TryGetValue(name, out value) ? value : Color.white;
        }
    }

    /// <summary>A blank 1 x 1 placeholder image.</summary>
    public class Sprite : Object
    {
        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); }
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    [Serializable]
    public class AnimationCurve
    {
        private readonly List<Vector2> _keys = new List<Vector2>();

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            AnimationCurve curve = new AnimationCurve();
            curve._keys.Add(new Vector2(timeStart, valueStart));
            curve._keys.Add(new Vector2(timeEnd, valueEnd));
            return curve;
        }

        /// <summary>Straight lines between the keys, held flat beyond them; 0 without keys.</summary>
        public float Evaluate(float time)
        {
            if (_keys.Count == 0) return 0f;
            if (time <= _keys[0].x) return _keys[0].y;
            for (int i = 1; i < _keys.Count; i++)
            {
                Vector2 a = _keys[i - 1], b = _keys[i];
                if (time <= b.x) return Mathf.Lerp(a.y, b.y, (time - a.x) / (b.x - a.x));
            }
            return _keys[_keys.Count - 1].y;
        }
    }
}
