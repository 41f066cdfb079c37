// Stand-in for Unity's engine: cameras, renderers, textures and the 2D physics that clicks use. There is
// no renderer: renderers keep what the scripts set, and a camera only maps screen, viewport and world.
using System;
using System.Collections.Generic;
using SkiaSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main { get { List<Camera> cameras = Frames.All<Camera>(true); return cameras.Count > 0 ? cameras[0] : null; } }

        // Half the view's height at a depth in front of the camera, which looks along +z.
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float h = HalfHeight(d.z);
            return new Vector3(d.x / (2 * h * aspect) + 0.5f, d.y / (2 * h) + 0.5f, d.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            float h = HalfHeight(1);
            Vector3 offset = new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, 0);
            // In perspective mode the ray starts at the camera's own position. Unity's ray starts
            // on the near clip plane.
            return orthographic ? new Ray(transform.position + offset, Vector3.forward) : new Ray(transform.position, offset + Vector3.forward);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] Material mMaterial;
        public Material material { get { return mMaterial ?? (mMaterial = new Material()); } }
        /// <summary>A unit quad under the object's transform.</summary>
        public Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(s.x, s.y, 0)); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<int, Texture> mTextures = new Dictionary<int, Texture>();
        /// <summary>
        /// A texture set by ID goes into a separate table and leaves mainTexture as it was. In
        /// Unity, setting the main texture's property ID changes mainTexture.
        /// </summary>
        public void SetTexture(int nameID, Texture value) { mTextures[nameID] = value; }
    }

    /// <summary>A blank placeholder for missing art; only its name tells what it stands for.</summary>
    public class Sprite : Object { }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        internal Color[] mPixels;

        /// <summary>
        /// The format and mip-chain arguments are ignored, so an RGB24 texture keeps the alpha it
        /// is given. In Unity, GetPixel on RGB24 reads alpha as 1.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Resize(width, height); }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            mPixels = new Color[w * h];
        }

        // Coordinates outside the texture are clamped or repeated by the wrap mode.
        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
                return Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1);
            return ((y % height + height) % height) * width + (x % width + width) % width;
        }

        public void SetPixel(int x, int y, Color color) { mPixels[Index(x, y)] = color; }
        public Color GetPixel(int x, int y) { return mPixels[Index(x, y)]; }

        /// <summary>There is no GPU to upload to.</summary>
        public void Apply() { }

        public byte[] EncodeToJPG(int quality = 75)
        {
            using (var bitmap = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        Color c = mPixels[y * width + x];
                        bitmap.SetPixel(x, height - 1 - y, new SKColor(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)));
                    }
                using (SKImage image = SKImage.FromBitmap(bitmap))
                using (SKData data = image.Encode(SKEncodedImageFormat.Jpeg, quality))
                    return data.ToArray();
            }
        }

        /// <summary>Takes the picture's size.</summary>
        public bool LoadImage(byte[] data)
        {
            using (SKBitmap bitmap = SKBitmap.Decode(data))
            {
                if (bitmap == null) return false;
                Resize(bitmap.Width, bitmap.Height);
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        SKColor c = bitmap.GetPixel(x, height - 1 - y);
                        mPixels[y * width + x] = new Color(c.Red / 255f, c.Green / 255f, c.Blue / 255f, c.Alpha / 255f);
                    }
                return true;
            }
        }

        static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255); }
    }

    public static class Graphics
    {
        public static void CopyTexture(Texture src, Texture dst)
        {
            if (src.width != dst.width || src.height != dst.height)
            {
                Debug.LogError("Graphics.CopyTexture called with mismatching texture sizes");
                return;
            }
            Array.Copy(((Texture2D)src).mPixels, ((Texture2D)dst).mPixels, src.width * src.height);
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // How far along the 2D ray the box (its size scaled by the transform) is entered; a zero direction
        // tests the origin point. -1 when it is missed.
        internal float Enter(Vector2 origin, Vector2 direction)
        {
            Vector3 c = transform.position, s = transform.lossyScale;
            float[] o = { origin.x, origin.y }, d = { direction.x, direction.y };
            float[] min = { c.x - size.x * s.x / 2, c.y - size.y * s.y / 2 }, max = { c.x + size.x * s.x / 2, c.y + size.y * s.y / 2 };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return -1;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class Rigidbody2D : Component { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>The nearest enabled box on an active object of the mask's layers along the ray.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (BoxCollider2D box in Frames.All<BoxCollider2D>(true))
            {
                float t = box.Enter(origin, direction);
                if ((layerMask & 1 << box.gameObject.layer) != 0 && t >= 0 && t < nearest && t * direction.magnitude <= distance)
                {
                    hit.collider = box;
                    nearest = t;
                }
            }
            return hit;
        }
    }

    public struct LayerMask
    {
        // Unity keeps the layers' names in the project's Tags and Layers settings; "Button" is user layer 8.
        static readonly string[] sNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Button" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(sNames, layerName); }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            // An unknown name gives -1 here, and 1 << -1 shifts by 31, setting the top bit.
            // Unity's GetMask leaves names it does not know out of the mask.
            foreach (string layerName in layerNames) mask |= 1 << NameToLayer(layerName);
            return mask;
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] bool mInitialized;
        [NonSerialized] string mState;
        [NonSerialized] readonly Dictionary<string, object> mParameters = new Dictionary<string, object>();

        /// <summary>False until the Animator has been on an active object for one frame.</summary>
        public bool isInitialized { get { return mInitialized; } }
        internal override void Tick(float deltaTime) { mInitialized = true; }

        public void Play(string stateName) { mState = stateName; }
        /// <summary>
        /// A trigger stays true until it is set again, because nothing here consumes it. In Unity,
        /// a transition that uses the trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { mParameters[name] = true; }
        public void SetFloat(string name, float value) { mParameters[name] = value; }
        public void SetBool(string name, bool value) { mParameters[name] = value; }
        public bool GetBool(string name) { object v; return mParameters.TryGetValue(name, out v) && (bool)v; }
        public float GetFloat(string name) { object v; return mParameters.TryGetValue(name, out v) ? (float)v : 0f; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(mState); }
    }

    public struct AnimatorStateInfo
    {
        readonly string mName;
        internal AnimatorStateInfo(string name) { mName = name; }
        public bool IsName(string name) { return name == mName; }
    }
}
