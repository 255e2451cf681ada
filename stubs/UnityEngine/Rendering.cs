// Stand-in for UnityEngine's renderers and render assets (Renderer, MeshRenderer, SpriteRenderer, MeshFilter, Mesh, Material, Shader): they keep what was set so a dump can show it; nothing is drawn. Renderer.bounds comes from what the object shows (sprite, mesh, text) through IRendererBounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Stub-only: a component that knows the local-space box of what its object shows (a sprite, a mesh,
    /// a text). Renderer.bounds asks the renderer itself, then the other components of its object. Stand-ins of
    /// other libraries (tk2d sprites...) may implement it too.</summary>
    public interface IRendererBounds
    {
        /// <summary>
        /// Renderers and render assets here only store what is set, and nothing is drawn.
        /// Renderer.localBounds uses its own setting first, then asks the renderer itself through
        /// this interface, then the object's other non-renderer components, and falls back to an
        /// empty box; bounds passes the result through the transform's eight corners.
        /// </summary>
        bool TryGetLocalBounds(out Bounds bounds);
    }

    public partial class Renderer : Component
    {
        bool m_enabled = true;
        Material m_shared, m_instance;
        bool m_hasLocalBounds;
        Bounds m_localBounds;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// This is kept apart from sortingLayerName here, while in Unity setting one changes the
        /// other.
        /// </summary>
        public int sortingLayerID { get; set; }
        /// <summary>Enabled on an active object (nothing is culled here).</summary>
        public bool isVisible { get { return m_enabled && gameObject != null && gameObject.activeInHierarchy; } }

        public Material sharedMaterial
        {
            get { return m_shared; }
            set { m_shared = value; m_instance = null; }
        }

        /// <summary>This renderer's own copy of the shared material, made on first use as Unity does.</summary>
        public Material material
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = m_shared == null ? new Material((Shader)null) : new Material(m_shared);
                    m_instance.name = (m_shared == null ? "Default-Material" : m_shared.name) + " (Instance)";
                    m_shared = m_instance;
                }
                return m_instance;
            }
            set { m_shared = m_instance = value; }
        }

        public Material[] sharedMaterials
        {
            get { return m_shared == null ? new Material[0] : new[] { m_shared }; }
            // Only the first entry is kept, so a renderer here holds at most one material, while
            // Unity keeps the whole array.
            set { sharedMaterial = value == null || value.Length == 0 ? null : value[0]; }
        }
        public Material[] materials { get { return new[] { material }; } set { sharedMaterials = value; } }

        /// <summary>The box in the object's own space: set by the host or a test, else from what the object shows.</summary>
        public Bounds localBounds
        {
            get
            {
                if (m_hasLocalBounds) return m_localBounds;
                Bounds b;
                if (this is IRendererBounds self && self.TryGetLocalBounds(out b)) return b;
                if (gameObject != null)
                    foreach (Component c in gameObject.m_components)
                        if (c != this && !c.m_destroyed && c is IRendererBounds src && !(c is Renderer) && src.TryGetLocalBounds(out b)) return b;
                return new Bounds(Vector3.zero, Vector3.zero);
            }
            set { m_localBounds = value; m_hasLocalBounds = true; }
        }

        /// <summary>The world-space box around localBounds.</summary>
        public Bounds bounds { get { return Geometry.ToWorld(transform, localBounds); } }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class SpriteRenderer : Renderer, IRendererBounds
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        public bool TryGetLocalBounds(out Bounds b)
        {
            b = sprite == null ? default(Bounds) : sprite.bounds;
            return sprite != null;
        }
    }

    public partial class MeshFilter : Component, IRendererBounds
    {
        Mesh m_mesh;
        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
        public Mesh mesh
        {
            // This gives the stored mesh itself, so edits reach every filter that shares it. Unity
            // hands out a copy on first access.
            get { return m_mesh ?? (m_mesh = new Mesh()); }
            set { m_mesh = value; }
        }

        public bool TryGetLocalBounds(out Bounds b)
        {
            b = m_mesh == null ? default(Bounds) : m_mesh.bounds;
            return m_mesh != null && m_mesh.vertexCount > 0;
        }
    }

    public sealed partial class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        Vector3[] m_normals = new Vector3[0];
        Vector2[] m_uv = new Vector2[0];
        Color[] m_colors = new Color[0];
        int[] m_triangles = new int[0];

        public Mesh() { m_name = ""; }

        /// <summary>Setting the vertices recalculates the bounds, as Unity does.</summary>
        public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = Copy(value); RecalculateBounds(); } }
        public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = Copy(value); } }
        public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = Copy(value); } }
        public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = Copy(value); } }
        public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = Copy(value); } }
        public int vertexCount { get { return m_vertices.Length; } }
        public Bounds bounds { get; set; }

        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            m_vertices = new Vector3[0]; m_normals = new Vector3[0]; m_uv = new Vector2[0]; m_colors = new Color[0]; m_triangles = new int[0];
            bounds = default(Bounds);
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0) { bounds = default(Bounds); return; }
            var b = new Bounds(m_vertices[0], Vector3.zero);
            foreach (Vector3 v in m_vertices) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Face normals of the triangles, averaged per vertex.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[m_vertices.Length];
            for (int i = 0; i + 2 < m_triangles.Length; i += 3)
            {
                int a = m_triangles[i], b = m_triangles[i + 1], c = m_triangles[i + 2];
                if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
                Vector3 f = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_normals = n;
        }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        public Material(Shader shader) { this.shader = shader; m_name = ""; }
        public Material(Material source)
        {
            m_name = source.name;
            shader = source.shader;
            foreach (var p in source.m_colors) m_colors[p.Key] = p.Value;
            foreach (var p in source.m_floats) m_floats[p.Key] = p.Value;
            foreach (var p in source.m_textures) m_textures[p.Key] = p.Value;
        }
        Material() : this((Shader)null) { }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public int renderQueue { get; set; } = 2000;

        public void SetColor(string name, Color value) { m_colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_colors.TryGetValue(name, out c) ? c : Color.white; }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { float f; return m_floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetTexture(string name, Texture value) { m_textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return m_textures.TryGetValue(name, out t) ? t : null; }
        /// <summary>
        /// This is true only for names set on this material, while Unity checks the shader's
        /// properties.
        /// </summary>
        public bool HasProperty(string name) { return m_colors.ContainsKey(name) || m_floats.ContainsKey(name) || m_textures.ContainsKey(name); }
    }

    public sealed partial class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        Shader(string name) { m_name = name; }

        /// <summary>Every name is found (one shared Shader per name); null gives null.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            // An unknown name still gets a new Shader here, unlike Unity, whose Find returns null
            // for a shader it lacks.
            if (!s_shaders.TryGetValue(name, out s) || !IsAlive(s)) s_shaders[name] = s = new Shader(name);
            return s;
        }
    }

    /// <summary>Stub-only helpers shared by renderers and colliders.</summary>
    internal static class Geometry
    {
        /// <summary>The world-space axis-aligned box around a local box (its 8 corners through the transform).</summary>
        internal static Bounds ToWorld(Transform t, Bounds local)
        {
            if (t == null) return local;
            Vector3 mn = local.min, mx = local.max;
            Bounds result = new Bounds(t.TransformPoint(mn), Vector3.zero);
            for (int i = 1; i < 8; i++)
                result.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
            return result;
        }
    }
}
