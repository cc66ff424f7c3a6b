/*
 * Stand-in for Unity's rendering side: materials keep named properties (a missing one reads as
 * default), Renderer.material copies the shared material on first use, meshes with sub-meshes,
 * textures that know their PNG size, cameras with perspective and orthographic projection, and
 * the small components the scripts touch (ParticleSystem, CanvasGroup, TextMesh, AudioSource).
 * Nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object { }

    public class Material : Object
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        public Shader shader { get; set; }

        public Material(string name) { this.name = name; shader = new Shader { name = "Standard" }; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in source.scales) scales[kv.Key] = kv.Value;
        }

        /// <summary>
        /// Only properties that have been set count here; Unity checks the properties the shader
        /// declares.
        /// </summary>
        public bool HasProperty(string p) { return colors.ContainsKey(p) || floats.ContainsKey(p) || textures.ContainsKey(p); }
        public Color GetColor(string p) { return colors.TryGetValue(p, out Color c) ? c : new Color(0, 0, 0, 0); }
        public void SetColor(string p, Color c) { colors[p] = c; }
        public float GetFloat(string p) { return floats.TryGetValue(p, out float f) ? f : 0; }
        public void SetFloat(string p, float f) { floats[p] = f; }
        public int GetInt(string p) { return (int)GetFloat(p); }
        public Texture GetTexture(string p) { return textures.TryGetValue(p, out Texture t) ? t : null; }
        public void SetTexture(string p, Texture t) { textures[p] = t; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 GetTextureScale(string p) { return scales.TryGetValue(p, out Vector2 v) ? v : new Vector2(1, 1); }
        public void SetTextureScale(string p, Vector2 v) { scales[p] = v; }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        /// <summary>The colours with their values, for the host's "show".</summary>
        public IEnumerable<string> Describe() { return colors.Select(kv => kv.Key + "=" + kv.Value); }
    }

    public class ProceduralMaterial : Material
    {
        public ProceduralMaterial(string name) : base(name) { }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        internal static Texture2D FromPng(byte[] png) { var t = new Texture2D(0, 0); t.LoadPng(png); return t; }
        /// <summary>
        /// Only the width and height are taken from the header; no pixels are decoded, unlike
        /// Unity.
        /// </summary>
        internal void LoadPng(byte[] png)
        {
            if (png.Length < 24) return;
            width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
            height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
        }
        /// <summary>
        /// Only a 24-byte header carrying the size is returned, not a complete PNG image as in
        /// Unity.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var b = new byte[24];
            new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }.CopyTo(b, 0);
            BitConverter.GetBytes(width).Reverse().ToArray().CopyTo(b, 16);
            BitConverter.GetBytes(height).Reverse().ToArray().CopyTo(b, 20);
            return b;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException("Could not create sprite: rect outside the texture");
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        readonly List<int[]> subMeshes = new List<int[]>();
        public int subMeshCount { get { return subMeshes.Count; } }
        public int[] triangles { get { return subMeshes.SelectMany(s => s).ToArray(); } }
        public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }
        public void SetTriangles(int[] tris, int submesh)
        {
            while (subMeshes.Count <= submesh) subMeshes.Add(new int[0]);
            subMeshes[submesh] = tris;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        bool instanced;

        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }
        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
        }
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    instanced = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
        internal override void CloneState() { shared = (Material[])shared.Clone(); instanced = false; }

        public Bounds bounds
        {
            get
            {
                Mesh m = GetComponent<MeshFilter>()?.sharedMesh;
                Vector3[] pts = m != null && m.vertices.Length > 0 ? m.vertices
                    : new[] { new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f) };
                return Physics.BoundsOf(pts.Select(p => transform.TransformPoint(p)));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        float Aspect { get { return (float)Screen.width / Screen.height; } }
        float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        static float Ndc(float px, int size) { return px / size * 2 - 1; }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = Ndc(pos.x, Screen.width), y = Ndc(pos.y, Screen.height);
            if (orthographic)
                return new Ray(transform.position + transform.rotation * new Vector3(x * orthographicSize * Aspect, y * orthographicSize, 0), transform.forward);
            return new Ray(transform.position, transform.rotation * new Vector3(x * TanHalf * Aspect, y * TanHalf, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float sx = orthographic ? orthographicSize * Aspect : l.z * TanHalf * Aspect;
            float sy = orthographic ? orthographicSize : l.z * TanHalf;
            return new Vector3((l.x / sx + 1) / 2 * Screen.width, (l.y / sy + 1) / 2 * Screen.height, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 pos)
        {
            float x = Ndc(pos.x, Screen.width), y = Ndc(pos.y, Screen.height);
            Vector3 l = orthographic ? new Vector3(x * orthographicSize * Aspect, y * orthographicSize, pos.z)
                : new Vector3(x * TanHalf * Aspect * pos.z, y * TanHalf * pos.z, pos.z);
            return transform.position + transform.rotation * l;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class CanvasGroup : Behaviour { public float alpha = 1; }
    public class CanvasRenderer : Component { }
    public class TextMesh : Component { public string text = ""; }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;
        /// <summary>
        /// The name is printed but no sound plays, unlike Unity.
        /// </summary>
        public void Play() { Console.WriteLine("AudioSource.Play: " + name); }
    }

    public class AnimationCurve
    {
        readonly Func<float, float> curve;
        /// <summary>
        /// The curve is a delegate here, whereas Unity's AnimationCurve is built from keyframes.
        /// </summary>
        public AnimationCurve(Func<float, float> curve) { this.curve = curve; }
        public float Evaluate(float time) { return curve(time); }
    }
}
