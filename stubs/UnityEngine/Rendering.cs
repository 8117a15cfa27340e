// A plain stand-in for the game engine (nothing is drawn): camera, renderers, materials, textures, text meshes.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
}

namespace UnityEngine
{
    /// <summary>Orthographic (orthographicSize = half height) or perspective (fieldOfView = vertical degrees).</summary>
    public sealed class Camera : Behaviour
    {
        internal const float Near = 0.3f;
        internal const float Far = 1000f;
        bool m_orthographic;
        float m_size = 5f;
        float m_fov = 60f;

        public bool orthographic { get { return m_orthographic; } set { m_orthographic = value; } }
        public float orthographicSize { get { return m_size; } set { m_size = value; } }
        public float fieldOfView { get { return m_fov; } set { m_fov = value; } }

        /// <summary>The first active enabled camera named "... Main Camera", else the first active enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Host.LiveView())
                {
                    if (!go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (go.name.EndsWith("Main Camera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        static float Aspect { get { return Screen.width / (float)Screen.height; } }
        float TanHalf { get { return (float)Math.Tan(m_fov * Math.PI / 360.0); } }

        /// <summary>Point in camera space (x right, y up, z forward).</summary>
        internal Vector3 ToLocal(Vector3 world)
        {
            Transform t = transformOf;
            return Quaternion.Rotate(Quaternion.Inverse(t.rotation), Vector3.Sub(world, t.position));
        }
        Transform transformOf { get { return gameObject.transform; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = ToLocal(position);
            float w = Screen.width, h = Screen.height;
            float nx, ny;
            if (m_orthographic)
            {
                nx = l.x / (m_size * Aspect);
                ny = l.y / m_size;
            }
            else
            {
                float z = l.z == 0f ? 1e-6f : l.z;
                nx = l.x / (z * TanHalf * Aspect);
                ny = l.y / (z * TanHalf);
            }
            return new Vector3((nx + 1f) * 0.5f * w, (ny + 1f) * 0.5f * h, l.z);
        }

        /// <summary>z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = Screen.width, h = Screen.height;
            float nx = position.x / w * 2f - 1f, ny = position.y / h * 2f - 1f;
            Vector3 l;
            if (m_orthographic) l = new Vector3(nx * m_size * Aspect, ny * m_size, position.z);
            else l = new Vector3(nx * TanHalf * Aspect * position.z, ny * TanHalf * position.z, position.z);
            Transform t = transformOf;
            return Vector3.Add(t.position, Quaternion.Rotate(t.rotation, l));
        }

        /// <summary>Ray from the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, Near));
            Vector3 dir = m_orthographic ? gameObject.transform.forward
                : Vector3.Sub(ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)), gameObject.transform.position);
            return new Ray(origin, dir);
        }

        /// <summary>False when all corners lie outside one side of the view volume.</summary>
        internal bool InView(Vector3[] corners)
        {
            Vector3[] l = new Vector3[corners.Length];
            for (int i = 0; i < corners.Length; i++) l[i] = ToLocal(corners[i]);
            float eps = 1e-4f;
            Func<Func<Vector3, bool>, bool> allOut = outside => { foreach (Vector3 p in l) if (!outside(p)) return false; return true; };
            if (allOut(p => p.z < Near - eps) || allOut(p => p.z > Far + eps)) return false;
            if (m_orthographic)
            {
                float hw = m_size * Aspect, hh = m_size;
                if (allOut(p => p.x > hw + eps) || allOut(p => p.x < -hw - eps) || allOut(p => p.y > hh + eps) || allOut(p => p.y < -hh - eps)) return false;
            }
            else
            {
                float tx = TanHalf * Aspect, ty = TanHalf;
                if (allOut(p => p.x > p.z * tx + eps) || allOut(p => p.x < -p.z * tx - eps) || allOut(p => p.y > p.z * ty + eps) || allOut(p => p.y < -p.z * ty - eps)) return false;
            }
            return true;
        }

        internal override Component CloneFor(GameObject target)
        {
            return new Camera { m_enabled = m_enabled, m_orthographic = m_orthographic, m_size = m_size, m_fov = m_fov };
        }
    }

    public sealed class Skybox : Behaviour
    {
        Material m_material;
        public Material material { get { return m_material; } set { m_material = value; } }
        internal override Component CloneFor(GameObject target) { return new Skybox { m_enabled = m_enabled, m_material = m_material }; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        Shader(string n) { name = n; }
        public static Shader Find(string name)
        {
            name = name ?? string.Empty;
            Shader s;
            if (!s_shaders.TryGetValue(name, out s)) { s = new Shader(name); s_shaders[name] = s; }
            return s;
        }
    }

    /// <summary>Holds a colour (_Color), a main texture (_MainTex) and other named colours/textures.</summary>
    public class Material : Object
    {
        internal Shader m_shader;
        Color m_color = Color.white;
        Texture m_mainTexture;
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        public Material(Shader shader) { m_shader = shader; name = shader != null ? shader.name : string.Empty; }
        public Material(string contents) { m_shader = Shader.Find(contents); name = contents ?? string.Empty; }
        internal Material(Material source)
        {
            name = source.name;
            m_shader = source.m_shader;
            m_color = source.m_color;
            m_mainTexture = source.m_mainTexture;
            foreach (var kv in source.m_colors) m_colors[kv.Key] = kv.Value;
            foreach (var kv in source.m_textures) m_textures[kv.Key] = kv.Value;
        }

        public Color color { get { return m_color; } set { m_color = value; } }
        public Texture mainTexture { get { return m_mainTexture; } set { m_mainTexture = value; } }

        public void SetColor(string propertyName, Color color)
        {
            if (propertyName == "_Color") m_color = color;
            else m_colors[propertyName ?? string.Empty] = color;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            if (propertyName == "_MainTex") m_mainTexture = texture;
            else m_textures[propertyName ?? string.Empty] = texture;
        }

        internal Texture GetTextureInternal(string propertyName)
        {
            if (propertyName == "_MainTex") return m_mainTexture;
            Texture t;
            return m_textures.TryGetValue(propertyName, out t) ? t : null;
        }
    }

    public class Texture : Object
    {
        internal int m_width, m_height;
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    /// <summary>Holds its pixels; Apply copies the edited pixels to the applied (uploaded) set.</summary>
    public sealed class Texture2D : Texture
    {
        Color[] m_pixels;
        internal Color[] m_applied;
        internal TextureFormat m_format;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture size must not be negative.");
            m_width = width; m_height = height; m_format = format;
            m_pixels = new Color[width * height];
            for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = Color.white;
            m_applied = (Color[])m_pixels.Clone();
        }

        public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException("colors");
            if (colors.Length != m_pixels.Length)
                throw new ArgumentException("SetPixels: array size " + colors.Length + " does not match texture size " + m_pixels.Length + ".");
            m_pixels = (Color[])colors.Clone();
        }

        public void Apply() { m_applied = (Color[])m_pixels.Clone(); }
    }

    public sealed class Font : Object
    {
        Material m_material;
        public Material material { get { return m_material; } set { m_material = value; } }

        internal static Font CreateBlank(string fontName)
        {
            Font f = new Font();
            f.name = fontName;
            f.m_material = new Material(Shader.Find("GUI/Text Shader"));
            f.m_material.name = "Font Material";
            f.m_material.mainTexture = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = "Font Texture" };
            return f;
        }
    }

    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

    public sealed class TextMesh : Component
    {
        string m_text = string.Empty;
        TextAlignment m_alignment = TextAlignment.Left;
        TextAnchor m_anchor = TextAnchor.UpperLeft;
        Font m_font;
        Color m_color = Color.white;

        public string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public TextAlignment alignment { get { return m_alignment; } set { m_alignment = value; } }
        public TextAnchor anchor { get { return m_anchor; } set { m_anchor = value; } }
        public Font font { get { return m_font; } set { m_font = value; } }
        public Color color { get { return m_color; } set { m_color = value; } }

        internal override Component CloneFor(GameObject target)
        {
            return new TextMesh { m_text = m_text, m_alignment = m_alignment, m_anchor = m_anchor, m_font = m_font, m_color = m_color };
        }
    }

    /// <summary>Stands for a primitive shape: cube (1 x 1 x 1), quad (1 x 1 x 0) or sphere (diameter 1).</summary>
    public sealed class Mesh : Object
    {
        PrimitiveType m_primitive;
        internal bool m_normalsDone;

        public Mesh() : this(PrimitiveType.Cube) { }
        public Mesh(PrimitiveType primitive) { m_primitive = primitive; name = primitive.ToString(); }

        public PrimitiveType primitive { get { return m_primitive; } }

        /// <summary>Size of the mesh's box in its own space.</summary>
        internal Vector3 BoxSize
        {
            get { return m_primitive == PrimitiveType.Quad ? new Vector3(1f, 1f, 0f) : Vector3.one; }
        }

        public void RecalculateNormals() { m_normalsDone = true; }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_mesh;
        public Mesh mesh { get { return m_mesh; } set { m_mesh = value; } }
        internal override Component CloneFor(GameObject target) { return new MeshFilter { m_mesh = m_mesh }; }
    }

    /// <summary>Draws nothing; holds its materials, flags and the world box of its mesh.</summary>
    public class Renderer : Component
    {
        bool m_enabled = true;
        Material m_shared;
        bool m_own;
        ShadowCastingMode m_shadowCastingMode = ShadowCastingMode.On;
        bool m_receiveShadows = true;
        ReflectionProbeUsage m_reflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
        bool m_useLightProbes = true;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        internal void SetOwnMaterial(Material m) { m_shared = m; m_own = true; }

        /// <summary>This renderer's own material: a copy of the shared one made on first access.</summary>
        public Material material
        {
            get
            {
                if (!m_own)
                {
                    m_shared = Object.IsNull(m_shared) ? new Material(Shader.Find("Standard")) : new Material(m_shared) { name = m_shared.name + " (Instance)" };
                    m_own = true;
                }
                return m_shared;
            }
            set { m_shared = value; m_own = false; }
        }

        public Material[] materials
        {
            get { return Object.IsNull(m_shared) ? new Material[0] : new Material[] { material }; }
        }

        public Material sharedMaterial
        {
            get { return m_shared; }
            set { m_shared = value; m_own = false; }
        }

        public ShadowCastingMode shadowCastingMode { get { return m_shadowCastingMode; } set { m_shadowCastingMode = value; } }
        public bool receiveShadows { get { return m_receiveShadows; } set { m_receiveShadows = value; } }
        public ReflectionProbeUsage reflectionProbeUsage { get { return m_reflectionProbeUsage; } set { m_reflectionProbeUsage = value; } }
        public bool useLightProbes { get { return m_useLightProbes; } set { m_useLightProbes = value; } }

        internal Vector3[] WorldCorners()
        {
            MeshFilter mf = gameObject.GetComponent<MeshFilter>();
            Vector3 s = (mf != null && mf.mesh != null) ? mf.mesh.BoxSize : Vector3.one;
            Vector3 h = s * 0.5f;
            Vector3[] c = new Vector3[8];
            Transform t = gameObject.transform;
            int k = 0;
            for (int i = -1; i <= 1; i += 2)
                for (int j = -1; j <= 1; j += 2)
                    for (int l = -1; l <= 1; l += 2)
                        c[k++] = t.TransformPoint(new Vector3(h.x * i, h.y * j, h.z * l));
            return c;
        }

        /// <summary>World box of the mesh through the transform.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3[] c = WorldCorners();
                Vector3 lo = c[0], hi = c[0];
                foreach (Vector3 p in c) { lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p); }
                return new Bounds(Vector3.Mul(Vector3.Add(lo, hi), 0.5f), Vector3.Sub(hi, lo));
            }
        }

        /// <summary>Enabled, active and inside the main camera's view.</summary>
        public bool isVisible
        {
            get
            {
                if (!m_enabled || m_destroyed || !gameObject.activeInHierarchy || gameObject.m_asset) return false;
                Camera cam = Camera.main;
                return cam != null && cam.InView(WorldCorners());
            }
        }

        internal override Component CloneFor(GameObject target)
        {
            Renderer r = new Renderer
            {
                m_enabled = m_enabled, m_own = m_own, m_shadowCastingMode = m_shadowCastingMode, m_receiveShadows = m_receiveShadows,
                m_reflectionProbeUsage = m_reflectionProbeUsage, m_useLightProbes = m_useLightProbes
            };
            r.m_shared = (m_own && !Object.IsNull(m_shared)) ? new Material(m_shared) : m_shared;
            return r;
        }
    }

    /// <summary>Plays nothing; records the last state asked for.</summary>
    public sealed class Animator : Behaviour
    {
        internal string m_state;
        internal int m_playCount;
        public void Play(string stateName) { m_state = stateName; m_playCount++; }
        internal override Component CloneFor(GameObject target) { return new Animator { m_enabled = m_enabled, m_state = m_state }; }
    }
}
