// Plain stand-in for the Unity engine: cameras, renderers, meshes, materials, textures, gizmos,
// animators and sound hold state and draw or play nothing. Textures read and write real PNG files
// through BigGustave. Written from what the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
    /// <summary>
    /// Camera.main and Renderer.isVisible are worked out from live cameras and transforms, Gizmos
    /// keeps a list of draw calls, and Texture2D flips its rows on PNG export and import.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public class Renderer : Component
    {
        /// <summary>Inside the main camera's orthographic view.</summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!cam) return false;
                Vector3 d = transform.position - cam.transform.position;
                return Mathf.Abs(d.x) <= cam.orthographicSize * cam.aspect && Mathf.Abs(d.y) <= cam.orthographicSize;
            }
        }
    }

    public class SpriteRenderer : Renderer { public Color color = Color.white; }

    public class TrailRenderer : Renderer
    {
        public float widthMultiplier = 1, time = 5;
    }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] values) => positions = (Vector3[])values.Clone();
    }

    public class MeshFilter : Component { public Mesh mesh; }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
    }

    public class Shader : Object
    {
        static readonly List<string> ids = new List<string>();
        public static int PropertyToID(string name)
        {
            if (!ids.Contains(name)) ids.Add(name);
            return ids.IndexOf(name);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, Vector4> vectors = new Dictionary<int, Vector4>();
        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => vectors[nameID] = value;
        public Vector4 GetVector(string name) => vectors.TryGetValue(Shader.PropertyToID(name), out Vector4 v) ? v : default;
    }

    public class RenderTexture : Object { }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing here; Unity renders source into dest through the material.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    /// <summary>Draw calls are recorded in drawn, with the colour at the time of the call.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static readonly List<(string shape, Color color, Vector3 from, Vector3 size)> drawn = new List<(string, Color, Vector3, Vector3)>();
        public static void DrawCube(Vector3 center, Vector3 size) => drawn.Add(("cube", color, center, size));
        public static void DrawRay(Vector3 from, Vector3 direction) => drawn.Add(("ray", color, from, direction));
    }

    public class Animator : Behaviour { public float speed = 1; }

    public class Canvas : Behaviour { public Camera worldCamera; }

    public class AudioClip : Object
    {
        public AudioClip(float length) { this.length = length; }
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even with no clip; in Unity it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>y counts up from the bottom row, as in Unity.</summary>
    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        public Color GetPixel(int x, int y) => pixels[System.Math.Clamp(y, 0, height - 1) * width + System.Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            static byte B(float f) => (byte)Mathf.Round(Mathf.Clamp01(f) * 255);
            PngBuilder png = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    png.SetPixel(new Pixel(B(c.r), B(c.g), B(c.b), B(c.a), false), x, height - 1 - y);
                }
            return png.Save(null);
        }

        /// <summary>Takes the size of the PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            Png png = Png.Open(data, (IChunkVisitor)null);
            width = png.Width;
            height = png.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return true;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
