// Stand-in for UnityEngine's rendering types (renderers, Material, Shader, textures, Sprite, Mesh, MeshFilter, Light,
// Projector, ParticleSystem, Canvas, Gizmos): they hold the values the game sets; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader with that name, where Unity gives null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Shader shader;
        public int renderQueue = 2000;

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        /// <summary>Stored colour; "_Color" defaults to white, any other unset colour to black.</summary>
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : name == "_Color" ? Color.white : Color.black;
        public void SetColor(string name, Color value) => colors[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetInt(string name, int value) => floats[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        /// <summary>
        /// True for any name a colour, float or texture was set under, and always for _Color and
        /// _MainTex, whatever the shader; Unity answers from the shader's own properties.
        /// </summary>
        public bool HasProperty(string name)
            => colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name) || name == "_Color" || name == "_MainTex";

        /// <summary>Interpolates the colours and floats that either material holds.</summary>
        public void Lerp(Material start, Material end, float t)
        {
            foreach (var key in Keys(start.colors, end.colors)) colors[key] = Color.Lerp(start.GetColor(key), end.GetColor(key), t);
            foreach (var key in Keys(start.floats, end.floats)) floats[key] = Mathf.Lerp(start.GetFloat(key), end.GetFloat(key), t);
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (var kv in mat.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in mat.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in mat.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in mat.offsets) offsets[kv.Key] = kv.Value;
        }

        static IEnumerable<string> Keys<T>(Dictionary<string, T> a, Dictionary<string, T> b)
        {
            var set = new HashSet<string>(a.Keys);
            set.UnionWith(b.Keys);
            return set;
        }
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width = 1;
        [SerializeField] protected int m_Height = 1;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D() { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

        Color[] Pixels
        {
            get
            {
                int n = Math.Max(0, m_Width * m_Height);
                if (pixels == null || pixels.Length != n)
                {
                    pixels = new Color[n];
                    for (int i = 0; i < n; i++) pixels[i] = Color.white;
                }
                return pixels;
            }
        }

        public Color[] GetPixels() => (Color[])Pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            var p = Pixels;
            Array.Copy(colors, p, Math.Min(colors.Length, p.Length));
        }
        public Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = color;
        }
        /// <summary>
        /// Empty, and both arguments are ignored; in Unity this uploads pixel changes to the GPU,
        /// while here SetPixel and SetPixels take effect at once.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];

        public Mesh() { }

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector2[] uv { get => (Vector2[])m_Uv.Clone(); set => m_Uv = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = (Color[])(value ?? new Color[0]).Clone(); }
        /// <summary>
        /// Setting triangles leaves bounds as they were here, while Unity recalculates bounds on
        /// this assignment; call RecalculateBounds to follow the vertices.
        /// </summary>
        public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = (int[])(value ?? new int[0]).Clone(); }
        public Bounds bounds { get; set; }

        public void Clear()
        {
            m_Vertices = new Vector3[0]; m_Uv = new Vector2[0]; m_Colors = new Color[0]; m_Triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Nothing is lit or drawn, so there are no normals to keep.</summary>
        public void RecalculateNormals() { }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh mesh
        {
            // Gives the shared mesh itself, making an empty one only when none is set; Unity
            // instead makes a per-filter copy on first use, so edits here also change sharedMesh.
            get => m_Mesh != null ? m_Mesh : (m_Mesh = new Mesh());
            set => m_Mesh = value;
        }
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// A zero-size box at the transform's position, not the world-space box around the geometry
        /// that Unity gives.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                instanced = false;
            }
        }

        /// <summary>This renderer's own copy of its first material, made on first use as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    Material shared = sharedMaterial;
                    Material copy = shared != null ? new Material(shared) : new Material { name = "Default-Material" };
                    copy.name += " (Instance)";
                    sharedMaterial = copy;
                    instanced = true;
                }
                return m_Materials[0];
            }
            set { sharedMaterial = value; instanced = true; }
        }
        public Material[] materials
        {
            // Only the first slot gets its own copy here; Unity's materials getter copies every
            // slot.
            get { _ = material; return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };
        public bool useWorldSpace = true;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                value = Math.Max(0, value);
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
                if (m_Positions.Count > value) m_Positions.RemoveRange(value, m_Positions.Count - value);
            }
        }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0) return;
            // An index past the end grows the line here; Unity reports the index as out of range
            // instead of adding points.
            if (index >= m_Positions.Count) positionCount = index + 1;
            m_Positions[index] = position;
        }
        public Vector3 GetPosition(int index) => index >= 0 && index < m_Positions.Count ? m_Positions[index] : Vector3.zero;
        /// <summary>
        /// Replaces the list, so positionCount becomes the array length; in Unity the count stays
        /// as set and only that many positions are read.
        /// </summary>
        public void SetPositions(Vector3[] positions) => m_Positions = new List<Vector3>(positions);
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public bool autodestruct;
        public void Clear() { }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public sealed class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
    }

    public sealed class Projector : Behaviour
    {
        public float nearClipPlane = 0.1f;
        public float farClipPlane = 100f;
        public float fieldOfView = 60f;
        public float aspectRatio = 1f;
        public bool orthographic;
        public float orthographicSize = 10f;
        public int ignoreLayers;
        public Material material;
    }

    /// <summary>Particle system clock only. Stand-in defaults: one shot (no loop) of 1 s plus 1 s of particle life,
    /// started when the component is made if playOnAwake, so effects that wait for isStopped end.</summary>
    public sealed class ParticleSystem : Component
    {
        public float duration = 1f;
        public float startLifetime = 1f;
        public bool loop;
        public bool playOnAwake = true;

        readonly float createdAt = Time.time;
        float? playedAt;
        bool stopped, paused;
        float pausedElapsed;

        float? StartTime => stopped ? null : playedAt ?? (playOnAwake ? createdAt : (float?)null);
        public float time => paused ? pausedElapsed : StartTime is float s ? (loop ? (Time.time - s) % Math.Max(duration, 1e-6f) : Math.Min(Time.time - s, duration)) : 0f;
        public bool isPlaying => !paused && StartTime is float s && (loop || Time.time - s < duration + startLifetime);
        public bool isPaused => paused;
        public bool isStopped => !paused && !isPlaying;

        public void Play(bool withChildren = true)
        {
            if (paused) { paused = false; playedAt = Time.time - pausedElapsed; stopped = false; return; }
            if (!isPlaying) { playedAt = Time.time; stopped = false; }
        }
        public void Stop(bool withChildren = true) { stopped = true; paused = false; }
        public void Pause(bool withChildren = true)
        {
            if (!isPlaying) return;
            pausedElapsed = Time.time - StartTime.Value;
            paused = true;
        }
        public void Clear(bool withChildren = true) { }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public int sortingOrder;
        public float scaleFactor = 1f;
        public float planeDistance = 100f;
    }

    /// <summary>Editor drawing aids: no-ops.</summary>
    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
