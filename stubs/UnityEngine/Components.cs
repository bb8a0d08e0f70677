// Stand-in for the Unity engine's built-in components (UnityEngine): renderers, text, camera,
// 2D physics, audio (a device: it only logs) and the particle system with its modules.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class LineRenderer : Component
    {
        public int positionCount;
        public float startWidth, endWidth;
        readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log("sound " + (clip == null ? "none" : clip.name)); }
    }

    /// <summary>An orthographic camera; Input.mousePosition is in its screen pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The screen size is fixed at 720 by 1280 here; Unity takes it from the display.
        /// </summary>
        public int pixelWidth = 720, pixelHeight = 1280;

        /// <summary>
        /// Returns any Camera found, while Unity's Camera.main needs a camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        float unit { get { return orthographicSize * 2 / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (unit * pixelWidth) + 0.5f, (p.y - c.y) / (orthographicSize * 2) + 0.5f, p.z - c.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Radius lives on every Collider2D in this stub; in Unity only CircleCollider2D has one.
        /// </summary>
        public float radius = 0.5f;

        internal bool Overlaps(Collider2D other)
        {
            float reach = radius * Mathf.Abs(transform.localScale.x) + other.radius * Mathf.Abs(other.transform.localScale.x);
            return Vector2.Distance(transform.position, other.transform.position) <= reach;
        }
    }

    public class CircleCollider2D : Collider2D { }

    public class ParticleSystem : Component
    {
        public int maxParticles = 1000;
        public MinMaxCurve startLifetime = 5, startSize = 1, rateOverTime = 10;
        public Burst[] bursts = new Burst[0];
        public bool isPlaying;

        public MainModule main { get { return new MainModule { system = this }; } }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public void Play() { isPlaying = true; }

        public struct MainModule
        {
            internal ParticleSystem system;
            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
            public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value; } }
            public MinMaxCurve startSize { get { return system.startSize; } set { system.startSize = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rateOverTime { get { return system.rateOverTime; } set { system.rateOverTime = value; } }
            public void SetBursts(Burst[] value) { system.bursts = value; }
        }

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
            public float constant { get { return constantMax; } set { constantMin = constantMax = value; } }
            public static implicit operator MinMaxCurve(float value) { return new MinMaxCurve(value, value); }
            public override string ToString() { return constantMin == constantMax ? constantMax.ToString("0.##") : constantMin.ToString("0.##") + "-" + constantMax.ToString("0.##"); }
        }

        public struct Burst
        {
            public short minCount, maxCount;
        }
    }
}
