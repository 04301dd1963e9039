// Stand-in for the Unity engine (UnityEngine): rendering, plain. Renderers, materials, shaders, textures,
// meshes and projectors hold their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        // Which slots already hold this renderer's own copy (Unity instantiates on first .material access).
        bool[] m_Instanced = new bool[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) sharedMaterials = new[] { value };
                else { m_Materials[0] = value; m_Instanced[0] = false; }
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Instanced = new bool[m_Materials.Length];
            }
        }

        // This renderer's own copy of its first material, made on first use (a blank one when it has none).
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) sharedMaterials = new Material[1];
                return Instance(0);
            }
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                var result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++) result[i] = Instance(i);
                return result;
            }
            set => sharedMaterials = value;
        }

        Material Instance(int i)
        {
            if (!m_Instanced[i])
            {
                Material shared = m_Materials[i];
                m_Materials[i] = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material();
                m_Instanced[i] = true;
            }
            return m_Materials[i];
        }

        // World-space box of the object's mesh (a unit cube when it has no mesh), through its transform.
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Bounds local = filter != null && filter.sharedMesh != null && filter.sharedMesh.bounds.size != Vector3.zero
                    ? filter.sharedMesh.bounds
                    : new Bounds(Vector3.zero, Vector3.one);
                return Bounds.Transformed(local, transform.localToWorldMatrix);
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // Never null: a blank shader of that name, the same one each time.
        public static Shader Find(string name)
        {
            lock (found)
            {
                // Unity returns null when no shader of that name exists.
                if (!found.TryGetValue(name ?? "", out Shader s))
                    found[name ?? ""] = s = new Shader { name = name ?? "" };
                return s;
            }
        }
    }

    // Holds its shader's properties by name; "_Color" is color, "_MainTex" the main texture.
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        int? m_RenderQueue;

        internal Material() { shader = Shader.Find("Diffuse"); }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            m_RenderQueue = source.m_RenderQueue;
        }

        public Shader shader { get; set; }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

        // The geometry queue (2000) until set.
        public int renderQueue { get => m_RenderQueue ?? 2000; set => m_RenderQueue = value; }

        // A colour never set reads white, as most shaders default their colours; a float 0.
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float f) ? f : 0f;
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
        public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class RenderTexture : Texture
    {
        internal RenderTexture() { }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];

        public Mesh() { }

        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); }
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }

        // Replaces this mesh's vertices with those of the given meshes, each carried by its matrix.
        public void CombineMeshes(CombineInstance[] combine)
        {
            var all = new List<Vector3>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                foreach (Vector3 v in ci.mesh.m_Vertices) all.Add(ci.transform.MultiplyPoint(v));
            }
            // Only vertices, and so bounds, carry over; Unity also merges triangles, normals, UVs
            // and submeshes.
            vertices = all.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        // Unity makes a mesh on first use when there is none.
        public Mesh mesh
        {
            // Returns the shared mesh itself; Unity instead gives this filter its own copy of the
            // shared mesh on first access, so edits here reach every user of that mesh.
            get => sharedMesh ?? (sharedMesh = new Mesh());
            set => sharedMesh = value;
        }
    }

    public sealed class Projector : Behaviour
    {
        public float aspectRatio { get; set; } = 1f;
        public int ignoreLayers { get; set; }
        public Material material { get; set; }
        public float orthographicSize { get; set; } = 2f;
    }

    public sealed class GUILayer : Behaviour { }

    public sealed class Graphics
    {
        /// <summary>
        /// Empty, so dest is left as it was, where Unity renders source into dest through the
        /// material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// Fixed false; Unity reports true where the graphics device supports image effects.
        /// </summary>
        public static bool supportsImageEffects => false;
    }
}
