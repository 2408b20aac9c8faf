// Stand-in of the Unity engine: the built-in components and assets the scripts use. Nothing is
// drawn or heard: a renderer, a light or an audio source keeps the state the scripts give it.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum DepthTextureMode { None, Depth }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public DepthTextureMode depthTextureMode;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float shadowStrength = 1f;
    }

    public class Collider : Behaviour { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public int renderQueue = 2000;

        public Material() { color = Color.white; }
        public Material(Material source) { name = source.name; renderQueue = source.renderQueue; colors = new Dictionary<string, Color>(source.colors); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.black; }
        public void SetColor(string property, Color value) { colors[property] = value; }
    }

    public class Renderer : Behaviour
    {
        Material instance;
        public Material sharedMaterial;

        /// <summary>This renderer's own copy of the shared material, made on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!instance && sharedMaterial) instance = new Material(sharedMaterial);
                return instance;
            }
        }

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.instance = null;
            return copy;
        }
    }

    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        public string playing { get; private set; }

        /// <summary>
        /// The clip argument is ignored here: only a state with the new name is kept, while Unity
        /// stores the clip itself under that name.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName }); }

        public bool Play(string animation)
        {
            if (!states.Exists(s => s.name == animation))
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            playing = animation;
            return true;
        }

        /// <summary>
        /// Nothing ends an animation in this stub, so IsPlaying stays true for the last name played
        /// until another is played; in Unity it turns false once a non-looping clip finishes.
        /// </summary>
        public bool IsPlaying(string animation) { return playing == animation; }
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

        internal override Component Copy()
        {
            Animation copy = (Animation)base.Copy();
            copy.states = states.ConvertAll(s => new AnimationState { name = s.name, speed = s.speed });
            return copy;
        }
    }

    public enum TextureFormat { RGB24 }

    /// <summary>Pixels row by row from the bottom, as in Unity.</summary>
    public class Texture2D : Object
    {
        readonly Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Copies a rectangle of the screen into the texture at the given place.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    pixels[(destY + y) * width + destX + x] = Screen.pixels[((int)source.y + y) * Screen.width + (int)source.x + x];
        }

        /// <summary>Uploads to the graphics card in Unity; the pixels here are already in place.</summary>
        public void Apply() { }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public byte[] EncodeToPNG()
        {
            MemoryStream stream = new MemoryStream();
            new ImageWriter().WritePng(Bytes(4), width, height, ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        /// <summary>The pixels as bytes from the top row down, 3 (RGB) or 4 (RGBA) a pixel.</summary>
        internal byte[] Bytes(int channels)
        {
            byte[] bytes = new byte[width * height * channels];
            int i = 0;
            for (int y = height - 1; y >= 0; y--)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    float[] values = { c.r, c.g, c.b, c.a };
                    for (int k = 0; k < channels; k++) bytes[i++] = (byte)(Mathf.Clamp01(values[k]) * 255f + 0.5f);
                }
            return bytes;
        }
    }
}
