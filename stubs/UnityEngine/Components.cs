// Stand-in for the Unity engine's components and assets: Camera, Physics (raycasts against
// collider boxes, no simulation), renderers, meshes, materials, textures, Animation, audio
// (no output) and TextAsset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.LiveObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
        public static Camera mainCamera { get { return main; } }

        float aspect { get { return (float)Screen.width / Screen.height; } }
        float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360); }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            Vector3 local = new Vector3((2 * p.x / Screen.width - 1) * h * aspect, (2 * p.y / Screen.height - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3((local.x / (h * aspect) + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }

        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic)
                return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
            // A perspective ray starts at the camera's position here, while Unity starts it on the
            // near clip plane.
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>Nearest hit among the enabled colliders' boxes on active objects.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
            {
                if (!c.enabled) continue;
                float d;
                if (c.Intersect(ray, out d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo.collider = c;
                    hitInfo.distance = d;
                    hitInfo.point = ray.GetPoint(d);
                }
            }
            return hitInfo.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.MaxValue); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>
        /// The base Collider tests a unit box at the object's origin, scaled by its transform.
        /// Unity colliders each test their own shape.
        /// </summary>
        protected virtual Vector3 Center { get { return Vector3.zero; } }
        protected virtual Vector3 Size { get { return Vector3.one; } }

        internal bool Intersect(Ray ray, out float distance)
        {
            Vector3 c = transform.TransformPoint(Center);
            Vector3 s = Vector3.Scale(Size, transform.lossyScale);
            Vector3 min = c - new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            Vector3 max = c + new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            // Starting tmin at 0 gives a ray whose origin is inside the box a hit at distance 0.
            // Unity's Raycast does not detect colliders the ray starts inside.
            float tmin = 0, tmax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        protected override Vector3 Center { get { return center; } }
        protected override Vector3 Size { get { return size; } }
    }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing is simulated here, so a body never falls or moves on its own. In Unity a
        /// non-kinematic body with gravity falls.
        /// </summary>
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool instanced;

        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }

        /// <summary>The first read makes this renderer's own copy of the shared material, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    shared = shared == null ? new Material((Shader)null) : new Material(shared);
                    instanced = true;
                }
                return shared;
            }
            set { shared = value; instanced = true; }
        }

        internal override void OnCopied() { instanced = false; }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity's Shader.Find returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Default-Material" : shader.name; }
        public Material(Material source)
        {
            shader = source.shader; color = source.color; mainTexture = source.mainTexture;
            offsets = new Dictionary<string, Vector2>(source.offsets);
            name = source.name + " (Instance)";
        }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { ARGB32, RGBA32, RGB24 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height;
            pixels = new Color[width * height];
        }
        /// <summary>
        /// An x or y outside the texture writes a wrong pixel or throws here, while Unity clamps or
        /// repeats it by wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
        public void Apply() { }

        /// <summary>Takes the size of a PNG image; false when the bytes are not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
            // Only PNG is accepted, and only its size is read, so every pixel stays blank. Unity's
            // LoadImage also decodes JPG and keeps the image.
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(sig)) return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            pixels = new Color[width * height];
            return true;
        }
    }

    public class TextAsset : Object
    {
        byte[] data;
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        public TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        double startedAt;

        internal override void OnCopied() { clips = new Dictionary<string, AnimationClip>(clips); playing = null; }

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

        /// <summary>Plays the clip of that name from its start; false when there is none.</summary>
        public bool Play(string animation)
        {
            AnimationClip clip;
            if (!clips.TryGetValue(animation, out clip))
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            playing = clip;
            startedAt = Engine.time;
            return true;
        }

        /// <summary>
        /// A clip counts as playing only for its length here, while Unity keeps a looping clip
        /// playing.
        /// </summary>
        public bool isPlaying { get { return playing != null && Engine.time - startedAt < playing.length; } }
        public bool IsPlaying(string name) { return isPlaying && clips.ContainsKey(name) && clips[name] == playing; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays nothing aloud: it keeps the clip, volume and whether it is still playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public float maxDistance = 500;
        bool playing;
        double startedAt;

        internal override void OnCopied() { playing = false; }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startedAt = Engine.realTime;
            if (Host.SoundPlayed != null) Host.SoundPlayed(this);
        }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing && clip != null && (loop || Engine.realTime - startedAt < clip.length); } }
    }
}
