// Stand-in for the Unity engine (UnityEngine): Camera with real projection; renderers, materials, textures,
// sprites and canvases as recorders (nothing is drawn). Texture2D encodes a real PNG of a blank image.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode { Bilinear }
    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipChain arguments are ignored here. Unity uses them to set the pixel
        /// layout and to decide whether mipmaps are made.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public byte[] image { get; private set; }
        /// <summary>
        /// This body is empty, so no pixels are copied. Unity copies them from the active render
        /// target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        // A real PNG of the texture's size, blank (the stand-in draws nothing).
        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteInt(ihdr, width); WriteInt(ihdr, height);
            ihdr.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            Chunk(ms, "IHDR", ihdr.ToArray());
            var raw = new byte[(width * 3 + 1) * height];
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }
        static void WriteInt(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }
        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(head, 0, 4); s.Write(data, 0, data.Length);
            WriteInt(s, (int)System.IO.Hashing.Crc32.HashToUInt32(head.Concat(data).ToArray()));
        }
        // Reads the size from a PNG header; the pixels are not needed by anything here.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P') return false;
            image = data;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        }
    }

    public class Mesh : Object { }

    public class Material : Object
    {
        public Material() { }
        /// <summary>
        /// Only mainTexture, color and name are copied, so the textures dictionary starts empty and
        /// mainTextureOffset starts at its default. Unity's copy constructor takes over all of the
        /// source's properties.
        /// </summary>
        public Material(Material source) { mainTexture = source.mainTexture; color = source.color; name = source.name; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get; set; } = Color.white;
        public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) { textures[name] = value; if (name == "_MainTex") mainTexture = value; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material[] mats = { new Material() };
        bool shared = true;
        // Reading material(s) gives this renderer its own copies, as in Unity.
        public Material[] materials
        {
            // The internal array itself is returned, so writing to an element changes this
            // renderer, and the copies keep their names. Unity returns a copy of the array and
            // adds " (Instance)" to the names of instanced materials.
            get { if (shared) { mats = mats.Select(m => m == null ? null : new Material(m)).ToArray(); shared = false; } return mats; }
            set { mats = value; shared = false; }
        }
        public Material material { get { return materials.FirstOrDefault(); } set { mats = new[] { value }; shared = false; } }
        public Material sharedMaterial { get { return mats.FirstOrDefault(); } set { mats = new[] { value }; shared = true; } }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component
    {
        Mesh meshValue = new Mesh();
        bool shared = true;
        // Reading mesh gives this filter its own copy, as in Unity.
        public Mesh mesh
        {
            get { if (shared && meshValue != null) { meshValue = new Mesh { name = meshValue.name + " Instance" }; shared = false; } return meshValue; }
            set { meshValue = value; shared = false; }
        }
        public Mesh sharedMesh { get { return meshValue; } set { meshValue = value; shared = true; } }
    }

    public class Canvas : Behaviour { }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    // Real projection: orthographic (orthographicSize is half the view height) or perspective (fieldOfView vertical).
    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        public Camera() { cameras.Add(this); }
        internal static void ResetAll() { cameras.Clear(); }
        public static Camera main { get { return cameras.FirstOrDefault(c => c && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera"); } }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public Color backgroundColor { get; set; }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        float HalfHeightAt(float distance) { return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeightAt(v.z), w = h * aspect;
            Vector3 local = new Vector3((v.x * 2f - 1f) * w, (v.y * 2f - 1f) * h, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeightAt(local.z), w = h * aspect;
            return new Vector3((local.x / w + 1f) * 0.5f, (local.y / h + 1f) * 0.5f, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
    }
}
