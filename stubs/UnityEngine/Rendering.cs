// Stand-in for Unity's rendering and audio types: plain data holders (cameras, lights, materials
// as property tables, textures, particles, canvases, audio sources and mixers as named values)
// so that what the scripts set can be read back. Nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Nothing sets backgroundColor or fieldOfView from a scene here; a Camera keeps Unity's
    /// default view angle of 60 until a script changes it.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>A perspective projection with this camera's vertical field of view; z is the depth in front of it.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            float w = h * pixelWidth / pixelHeight;
            if (Mathf.Abs(h) < 1e-6f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + 0.5f * local.x / w, 0.5f + 0.5f * local.y / h, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Shader : Object
    {
        static readonly List<string> ids = new List<string>();
        public static int PropertyToID(string name)
        {
            int i = ids.IndexOf(name);
            if (i < 0) { ids.Add(name); i = ids.Count - 1; }
            return i;
        }
        internal static string NameOf(int id) { return ids[id]; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { name = source.name; foreach (var p in source.properties) properties[p.Key] = p.Value; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public void SetColor(int id, Color value) { SetColor(Shader.NameOf(id), value); }
        public Color GetColor(string name) { return properties.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) { return properties.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
    }

    public enum TextureWrapMode { Repeat, Clamp }
    public class Texture : Object
    {
        public int width, height;
        public TextureWrapMode wrapMode;
    }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored here, while Unity's constructor uses it as the bit count
        /// of the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Empty here, so nothing reaches dest, while Unity renders source into dest through the
        /// material's shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material instance;
        public Material sharedMaterial;
        /// <summary>Like Unity's: the first read makes this renderer's own copy of the shared material.</summary>
        public Material material
        {
            get { if (instance == null && sharedMaterial != null) instance = sharedMaterial = new Material(sharedMaterial); return instance; }
            set { instance = sharedMaterial = value; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public MainModule main { get { return new MainModule(this); } }
        /// <summary>
        /// Play, Stop and Clear are empty here, so no particle is emitted or removed, unlike
        /// Unity's.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void Clear() { }
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }
    public class Canvas : Behaviour { public RenderMode renderMode; }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        /// <summary>The last one-shot: its clip and volume scale.</summary>
        public AudioClip lastOneShot;
        public float lastOneShotVolume;
        /// <summary>
        /// Empty here, while Unity's starts playing clip; PlayOneShot below only records its
        /// arguments and makes no sound.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; lastOneShotVolume = volumeScale; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Always true here, and any name is stored, while Unity's returns false for a name the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
