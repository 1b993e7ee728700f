// Stand-in for Unity's assets and built-in components (no Unity, no art, no sound here): Texture/Texture2D, TextAsset, AudioClip, AudioSource, Collider/BoxCollider and Camera hold their values.
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    /// <summary>A blank image with a name.</summary>
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>There are no pixels to encode.</summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data) { this.data = data; }

        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public class AudioClip : Object
    {
        public float length { get { return 0; } }
    }

    /// <summary>Plays nowhere.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>A disabled source plays nothing.</summary>
        public void PlayOneShot(AudioClip clip) { if (enabled) isPlaying = true; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    /// <summary>Screen and world coincide: points map unchanged.</summary>
    public class Camera : Behaviour
    {
        /// <summary>The first active enabled camera tagged MainCamera, else null.</summary>
        public static Camera main
        {
            get
            {
                GameObject g = EngineHost.FindActive(null, o => o.tag == "MainCamera" && o.Get(typeof(Camera)) is Camera c && c.enabled);
                return g == null ? null : (Camera)g.Get(typeof(Camera));
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }
}
