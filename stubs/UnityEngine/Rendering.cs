// Stand-in for the Unity engine: renderers, meshes, the camera, animators, audio and particles.
// Nothing is drawn or heard; each keeps the values that the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    // The vertex and triangle getters return copies, as Unity's do.
    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        int[] _triangles = new int[0];
        public Vector3[] normals;
        public Vector2[] uv;

        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
        public void MarkDynamic() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    // Orthographic, over a screen of 800 by 600 pixels.
    public class Camera : Behaviour
    {
        const float width = 800, height = 600;
        public float orthographicSize = 5;

        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float unit = orthographicSize / (height / 2);
            return new Vector3(c.x + (position.x - width / 2) * unit, c.y + (position.y - height / 2) * unit, c.z + position.z);
        }

        // Host only: where the host puts the mouse to point at a world position.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float unit = orthographicSize / (height / 2);
            return new Vector3((position.x - c.x) / unit + width / 2, (position.y - c.y) / unit + height / 2, position.z - c.z);
        }
    }

    // No clips: the end of an animation is an event that the host sends with SendMessage. A trigger
    // reads as true through GetBool, as nothing consumes it.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { bool value; return parameters.TryGetValue(name, out value) && value; }
    }

    // There is no sound device.
    public class AudioSource : Behaviour
    {
        // Host only: the clips played, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    // Particles age by deltaTime and go at zero; while emission is on, emissionRate are born a second.
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public float lifetime, startLifetime;
            public Color color;
        }

        public float emissionRate;
        public bool enableEmission = true;
        public float startLifetime = 5;
        public Color startColor = Color.white;
        List<Particle> particles = new List<Particle>();
        float owed;

        public int particleCount { get { return particles.Count; } }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++) particles.Add(new Particle { lifetime = startLifetime, startLifetime = startLifetime, color = startColor });
        }

        public int GetParticles(Particle[] buffer)
        {
            int count = System.Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, count);
            return count;
        }

        public void SetParticles(Particle[] buffer, int size) { particles = buffer.Take(size).ToList(); }

        internal void Simulate(float dt)
        {
            particles = particles.Select(p => { p.lifetime -= dt; return p; }).Where(p => p.lifetime > 0).ToList();
            if (!enableEmission) return;
            owed += emissionRate * dt;
            Emit((int)owed);
            owed -= (int)owed;
        }
    }
}
