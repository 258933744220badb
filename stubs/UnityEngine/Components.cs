// Stand-in for the Unity engine: the engine's components and assets (camera, renderers, materials, textures,
// meshes, animation, audio, colliders, particles). Nothing is drawn, played or simulated: values are held
// and read back; an animation "plays" by the loop's clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
    }

    public class Camera : Behaviour
    {
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        /// <summary>
        /// This is always the screen's width over its height, with no setter. Unity's aspect
        /// follows the camera's pixel rect, so a camera whose rect does not cover the whole screen
        /// gets a different value there.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public float pixelWidth { get { return Screen.width * rect.width; } }
        public float pixelHeight { get { return Screen.height * rect.height; } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main {
            get {
                foreach (GameObject go in Engine.LiveObjects()) {
                    if (go.m_Tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = (Camera)go.FindComponent(typeof(Camera));
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        public float GetScreenWidth() { return Screen.width; }
        public float GetScreenHeight() { return Screen.height; }

        public static Camera[] allCameras {
            get {
                List<Camera> found = new List<Camera>();
                foreach (GameObject go in Engine.LiveObjects()) {
                    if (!go.activeInHierarchy) continue;
                    foreach (Component c in go.m_Components) {
                        Camera cam = c as Camera;
                        if (cam != null && cam.enabled) found.Add(cam);
                    }
                }
                return found.ToArray();
            }
        }

        // Projection with Unity's conventions: the camera looks along its +z, screen (0,0) is bottom left.
        Vector3 ToView(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 v = ToView(position);
            if (orthographic) {
                float h = orthographicSize, w = orthographicSize * aspect;
                return new Vector3((v.x / w + 1f) * 0.5f, (v.y / h + 1f) * 0.5f, v.z);
            }
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = v.z == 0f ? 1e-5f : v.z;
            return new Vector3((v.x / (z * t * aspect) + 1f) * 0.5f, (v.y / (z * t) + 1f) * 0.5f, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) {
            float x = position.x * 2f - 1f, y = position.y * 2f - 1f;
            Vector3 v;
            if (orthographic) {
                v = new Vector3(x * orthographicSize * aspect, y * orthographicSize, position.z);
            } else {
                float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                v = new Vector3(x * position.z * t * aspect, y * position.z * t, position.z);
            }
            return transform.position + transform.TransformDirection(v);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Vector3 ScreenToViewportPoint(Vector3 position) {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position) {
            if (orthographic) {
                Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(origin, transform.forward);
            }
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            // Here the ray starts at the camera's position. Unity starts a perspective camera's
            // ray on its near clip plane.
            return new Ray(transform.position, far - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }

        public Material sharedMaterial {
            get {
                // A placeholder's renderer stands for one whose art is not here: it has a blank material.
                if (m_Materials.Length == 0 && gameObject.m_Placeholder) m_Materials = new Material[] { new Material((Shader)null) };
                return m_Materials.Length > 0 ? m_Materials[0] : null;
            }
            set {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        // The first time a renderer's material is asked for, it gets its own copy of the shared one.
        [NonSerialized] bool m_Instanced;

        public Material material {
            get {
                InstanceMaterials();
                if (m_Materials.Length == 0) m_Materials = new Material[] { new Material((Shader)null) };
                return m_Materials[0];
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public Material[] materials {
            get { InstanceMaterials(); return (Material[])m_Materials.Clone(); }
            set { sharedMaterials = value; m_Instanced = true; }
        }

        void InstanceMaterials() {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++) {
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public class ParticleSystemRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, never null and never the same object twice. Unity's
        /// Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        // A blank material, as Resources and bundles hand one out for a material the data does not hold.
        Material() : this((Shader)null) { }

        public Material(Shader shader) {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source) {
            CopyPropertiesFromMaterial(source);
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }
        public Texture mainTexture {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
        public Color GetColor(string propertyName) {
            object v;
            return m_Properties.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.white;
        }
        public void SetVector(string propertyName, Vector4 vector) { m_Properties[propertyName] = vector; }
        public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }
        public Texture GetTexture(string propertyName) {
            object v;
            return m_Properties.TryGetValue(propertyName, out v) ? v as Texture : null;
        }

        public void CopyPropertiesFromMaterial(Material mat) {
            foreach (KeyValuePair<string, object> pair in mat.m_Properties) m_Properties[pair.Key] = pair.Value;
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
        DXT1 = 10,
        ETC_RGB4 = 34
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipmap argument is ignored and no pixels are held, whereas Unity allocates the
        /// texture's pixel data.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
            m_Width = width;
            m_Height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        /// <summary>
        /// This does nothing. In Unity, Apply uploads the texture's pixel changes to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }


        // Lays the textures out in one row, left to right, scaled into this texture's width; each rect in 0..1 units.
        public Rect[] PackTextures(Texture2D[] textures, int padding) { return PackTextures(textures, padding, 2048); }

        /// <summary>
        /// Unity packs the textures in two dimensions, copies their pixels and shrinks them to fit
        /// maximumAtlasSize. Here only the size is clamped, and each rect stays a share of the
        /// unclamped row. For widths 100 and 300 with padding 0, the rects are x 0 with width 0.25,
        /// and x 0.25 with width 0.75.
        /// </summary>
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) {
            Rect[] rects = new Rect[textures.Length];
            int total = 0, tallest = 0;
            foreach (Texture2D t in textures) {
                if (t == null) continue;
                total += t.width + padding;
                tallest = Math.Max(tallest, t.height);
            }
            if (total <= 0 || tallest <= 0) return rects;
            m_Width = Math.Min(total, maximumAtlasSize);
            m_Height = Math.Min(tallest, maximumAtlasSize);
            float x = 0f;
            for (int i = 0; i < textures.Length; i++) {
                if (textures[i] == null) continue;
                float w = (float)textures[i].width / total;
                rects[i] = new Rect(x, 0f, w, (float)textures[i].height / tallest);
                x += (float)(textures[i].width + padding) / total;
            }
            return rects;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];

        public void Clear() {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
                        triangles = new int[0];
        }

        public void RecalculateNormals() {
            Vector3[] n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3) {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }


        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) { CombineMeshes(combine); }

        /// <summary>
        /// Each mesh's vertices are taken as they are and the normals are left as they were. Unity
        /// applies each instance's transform when useMatrices is true and combines normals too.
        /// mergeSubMeshes and useMatrices are ignored here.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine) {
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int> tris = new List<int>();
            foreach (CombineInstance ci in combine) {
                if (ci.mesh == null) continue;
                int offset = verts.Count;
                verts.AddRange(ci.mesh.vertices);
                uvs.AddRange(ci.mesh.uv);
                foreach (int t in ci.mesh.triangles) tris.Add(t + offset);
            }
            vertices = verts.ToArray();
            uv = uvs.ToArray();
            triangles = tris.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        /// <summary>
        /// This returns the held mesh itself. Unity's mesh property hands back a duplicate of an
        /// assigned shared mesh. With no mesh assigned, both create a new empty mesh.
        /// </summary>
        public Mesh mesh {
            get {
                if (m_Mesh == null) m_Mesh = new Mesh();
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }
    }

    // ---- animation
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        Default = 0,
        ClampForever = 8,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public sealed class AnimationEvent
    {
        public AnimationEvent() { functionName = ""; stringParameter = ""; }

        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationClip() { }

        /// <summary>
        /// Settable here, with a default of 1 second. In Unity, length is read-only and comes from
        /// the clip's curves.
        /// </summary>
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    public sealed class AnimationState
    {
        internal AnimationState(Animation owner, AnimationClip clip, string name) {
            m_Owner = owner;
            this.clip = clip;
            this.name = name;
            speed = 1f;
            weight = 1f;
            wrapMode = clip.wrapMode;
        }

        internal readonly Animation m_Owner;
        internal bool m_Playing;

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float speed { get; set; }
        public float weight { get; set; }
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
        public float length { get { return clip.length; } }
        public float normalizedTime {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    /// <summary>Holds named clips; a playing state's time follows the loop's clock (Animation advances it each frame).</summary>
    public sealed class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Clip;
        [NonSerialized] readonly List<AnimationState> m_States = new List<AnimationState>();
        [NonSerialized] float m_LastTime;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] {
            get {
                foreach (AnimationState s in m_States) {
                    if (s.name == name) return s;
                }
                return null;
            }
        }


        public void AddClip(AnimationClip clip, string newName) {
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState(this, clip, newName));
        }

        public AnimationClip GetClip(string name) {
            AnimationState s = this[name];
            return s != null ? s.clip : null;
        }

        public bool isPlaying {
            get {
                Advance();
                foreach (AnimationState s in m_States) {
                    if (s.m_Playing) return true;
                }
                return false;
            }
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode) {
            Advance();
            s_Animated.Add(this);
            AnimationState target = this[animation];
            if (target == null && m_Clip != null && m_Clip.name == animation) {
                AddClip(m_Clip, animation);
                target = this[animation];
            }
            if (target == null) return false;
            foreach (AnimationState s in m_States) {
                if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) s.m_Playing = false;
            }
            target.time = 0f;
            target.m_Playing = true;
            return true;
        }

        /// <summary>
        /// This starts the clip at once with no blending and ignores fadeLength. Unity blends the
        /// clip in over fadeLength.
        /// </summary>
        public void CrossFade(string animation) { Play(animation, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public void Stop(string name) {
            AnimationState s = this[name];
            if (s != null) { s.m_Playing = false; s.time = 0f; }
        }

        // The animations that played, which the loop samples each frame (after Update, as the engine does).
        static readonly HashSet<Animation> s_Animated = new HashSet<Animation>();

        internal static void SampleAll() {
            foreach (Animation a in new List<Animation>(s_Animated)) {
                if (!a) { s_Animated.Remove(a); continue; }
                if (a.enabled && a.gameObject.activeInHierarchy) a.Advance();
            }
        }

        internal static void Forget() { s_Animated.Clear(); }

        // Moves playing states on by the time passed since the last look, firing the clip's events passed on the
        // way (its functionName sent to this object with its stringParameter); Once/Default clips stop at their
        // end, Loop ones start over, ClampForever ones hold.
        void Advance() {
            float now = Time.time;
            float dt = now - m_LastTime;
            m_LastTime = now;
            if (dt <= 0f) return;
            foreach (AnimationState s in m_States.ToArray()) {
                if (!s.m_Playing) continue;
                float from = s.time;
                s.time += dt * s.speed;
                if (s.speed < 0f) continue;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (mode == WrapMode.Once || mode == WrapMode.Default) {
                    if (s.time >= s.length) {
                        s.m_Playing = false;
                        s.time = 0f;
                        Fire(s, from, s.length, true);
                    } else {
                        Fire(s, from, s.time, false);
                    }
                } else if (mode == WrapMode.Loop && s.length > 0f) {
                    float to = s.time;
                    while (to >= s.length && s.m_Playing) {
                        Fire(s, from, s.length, false);
                        from = 0f;
                        to -= s.length;
                    }
                    s.time = to;
                    Fire(s, from, to, false);
                } else if (from < s.length) {
                    Fire(s, from, Mathf.Min(s.time, s.length), s.time >= s.length);
                }
            }
        }

        // The events of the state's clip from time from (on) up to to (on when atEnd, else before).
        void Fire(AnimationState s, float from, float to, bool atEnd) {
            foreach (AnimationEvent e in s.clip.m_Events.ToArray()) {
                if (e.time >= from && (e.time < to || (atEnd && e.time <= to))) {
                    gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

    }

    // ---- audio
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] bool m_Playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        /// <summary>
        /// This stays true until Stop is called, however long ago a non-looping clip would have
        /// ended, as long as a clip with a positive length (or loop) is set. In Unity, such a
        /// source stops playing at the end of its clip. No sound is played.
        /// </summary>
        public bool isPlaying { get { return m_Playing && clip != null && (loop || clip.length > 0f); } }

        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }

    // ---- physics (none: colliders hold their values, rays hit nothing)
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// This gives a zero-size box at the object's position, for this class and for
        /// CapsuleCollider alike. Unity gives the world bounding box of the collider's shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// Rotation is not taken into account. Unity's bounds enclose the rotated box, so a turned
        /// box gives a larger box there.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }

    public sealed class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
    }

    // ---- particles (none are drawn; the settings are held)
    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;

        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) {
            m_Playing = true;
            m_Paused = false;
            if (withChildren) foreach (ParticleSystem ps in Children()) ps.Play(false);
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) {
            m_Paused = true;
            if (withChildren) foreach (ParticleSystem ps in Children()) ps.Pause(false);
        }
        public void Stop(bool withChildren) {
            m_Playing = false;
            m_Paused = false;
            if (withChildren) foreach (ParticleSystem ps in Children()) ps.Stop(false);
        }

        IEnumerable<ParticleSystem> Children() {
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) {
                if (ps != this) yield return ps;
            }
        }
    }

    public sealed class ParticleEmitter : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float maxEnergy { get; set; } = 3f;
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }

    }

    public class ScriptableObject : Object { }
}
