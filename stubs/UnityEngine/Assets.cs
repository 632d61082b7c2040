// Stand-in for the Unity engine: art and the components that show or play it. Art is a blank
// placeholder (textures, shaders, materials, audio clips, animator controllers keep only their name
// and the values set on them); rendering and audio do nothing visible. Texture2D.EncodeToPNG writes a
// real blank PNG of the texture's size.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string mText;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text)
        {
            mText = text;
        }

        public string text
        {
            get { return mText; }
        }

        public byte[] bytes
        {
            // The bytes are the UTF-8 encoding of the text in this stub. Unity gives the asset's
            // raw file bytes instead.
            get { return System.Text.Encoding.UTF8.GetBytes(mText); }
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // This never gives null here, since a shader of any name is made up on the spot. Unity
            // returns null when no shader of that name exists.
            return new Shader { name = name };
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipChain arguments are ignored in this stub. Unity creates the texture in
        /// that format, with mip levels when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Reads from RenderTexture.active, which holds no pixels: the texture stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Does nothing in this stub. Unity uploads the texture's changed pixels to the graphics
        /// card.
        /// </summary>
        public void Apply() { }

        /// <summary>A blank (transparent) PNG of the texture's size.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                raw.Write(new byte[width * 4], 0, width * 4);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(Stream s, int v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
            WriteInt(s, data.Length);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = 0xffffffff;
            foreach (byte[] part in new[] { t, data })
            {
                foreach (byte b in part)
                {
                    crc ^= b;
                    for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteInt(s, (int)~crc);
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }

    /// <summary>A render target; cameras render nothing into it.</summary>
    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public Shader shader;
        public int renderQueue = 2000;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            foreach (KeyValuePair<string, object> pair in source.mValues) mValues[pair.Key] = pair.Value;
        }

        public void SetFloat(string name, float value) { mValues[name] = value; }
        public void SetColor(string name, Color value) { mValues[name] = value; }
        public void SetTexture(string name, Texture value) { mValues[name] = value; }
        public float GetFloat(string name) { object v; return mValues.TryGetValue(name, out v) ? (float)v : 0f; }
    }

    public class AudioClip : Object
    {
        public float length
        {
            // Always 0 here, unlike Unity, which gives the clip's length in seconds. As a result,
            // a non-looping AudioSource stops counting as playing as soon as Play is called.
            get { return 0f; }
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class Renderer : Component
    {
        Material[] mShared = { new Material((Shader)null) };
        bool mInstanced;

        public bool enabled = true;
        public int sortingOrder;

        public Material sharedMaterial
        {
            get { return mShared.Length > 0 ? mShared[0] : null; }
        }

        /// <summary>The first access gives this renderer its own copies of the materials.</summary>
        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
        }

        public Material[] materials
        {
            get
            {
                if (!mInstanced)
                {
                    mInstanced = true;
                    mShared = Array.ConvertAll(mShared, m => m == null ? null : new Material(m));
                }
                return mShared;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;

        /// <summary>Renders nothing: there is no renderer.</summary>
        public void Render() { }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>An orthographic view centred on the camera, orthographicSize world units to half the screen height.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            // Unlike Unity, this ignores the camera's rect and targetTexture and always maps onto
            // the whole Screen.
            float unit = Screen.height / (2f * orthographicSize);
            return new Vector3(Screen.width * 0.5f + local.x * unit, Screen.height * 0.5f + local.y * unit, local.z);
        }
    }

    public class AudioSource : Behaviour
    {
        bool mPlaying;
        float mStart;

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float spatialBlend;

        public bool isPlaying
        {
            get { return mPlaying && clip != null && (loop || Time.time < mStart + clip.length); }
        }

        public void Play()
        {
            mPlaying = true;
            mStart = Time.time;
        }

        public void Stop()
        {
            mPlaying = false;
        }

        /// <summary>
        /// Plays nothing in this stub. Unity plays the clip once, scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }
}
