// Stand-in for the Unity engine: data-holding components and assets (nothing is drawn or heard), screen capture and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored, so the sprite keeps only its texture; Unity builds the
        /// sprite from that part of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Texture2D : Object
    {
        /// <summary>The smallest valid PNG (1x1, transparent): the blank picture of missing art and screenshots.</summary>
        internal static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        private readonly byte[] bytes;

        internal Texture2D(byte[] bytes)
        {
            this.bytes = bytes;
            var isPng = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
            width = isPng ? ReadInt(bytes, 16) : 1;
            height = isPng ? ReadInt(bytes, 20) : 1;
        }

        public int width { get; }
        public int height { get; }

        public byte[] EncodeToPNG() => bytes;

        /// <summary>
        /// This returns the stored bytes unchanged, so PNG data comes back as PNG; Unity encodes to
        /// JPEG.
        /// </summary>
        public byte[] EncodeToJPG() => bytes;

        private static int ReadInt(byte[] data, int offset) =>
            (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        [NonSerialized] private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Color GetColor(string name) => properties.TryGetValue(name, out var value) ? (Color)value : Color.white;

        public void SetColor(string name, Color value) => properties[name] = value;

        public void SetVector(string name, Vector4 value) => properties[name] = value;
    }

    /// <summary>Missing art: a blank asset named after its path.</summary>
    internal static class Placeholder
    {
        public static Object Create(string name, Type type)
        {
            Object asset;
            if (type == typeof(Sprite))
            {
                asset = Sprite.Create(new Texture2D(Texture2D.BlankPng), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(Texture2D))
            {
                asset = new Texture2D(Texture2D.BlankPng);
            }
            else if (type == typeof(Font) || type == typeof(AudioClip) || type == typeof(Material))
            {
                asset = (Object)Activator.CreateInstance(type);
            }
            else
            {
                return null;
            }

            asset.name = name;
            return asset;
        }
    }

    public class SpriteRenderer : Component
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }
    }

    public class TextMesh : Component
    {
        [SerializeField] private string m_Text;

        public string text
        {
            get => m_Text;
            set => m_Text = value;
        }
    }

    /// <summary>Plays for main.duration seconds of game time; nothing is emitted.</summary>
    public class ParticleSystem : Component
    {
        [SerializeField] private float duration = 1f;
        [NonSerialized] private float playedAt = float.NegativeInfinity;
        [NonSerialized] internal Gradient colorOverLifetimeGradient;

        public MainModule main => new MainModule(this);

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public void Play() => playedAt = Time.time;

        /// <summary>
        /// The withChildren flag is ignored; in Unity it makes child systems count as well.
        /// </summary>
        public bool IsAlive(bool withChildren = true) => Time.time - playedAt < duration;

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public float duration => system.duration;
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem system;

            internal ColorOverLifetimeModule(ParticleSystem system) => this.system = system;

            public MinMaxGradient color
            {
                set => system.colorOverLifetimeGradient = value.gradient;
            }
        }

        public struct MinMaxGradient
        {
            internal Gradient gradient;

            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient { gradient = gradient };
        }
    }

    /// <summary>No animation plays: triggers and bools are recorded.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly List<string> triggers = new List<string>();
        [NonSerialized] internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name) => triggers.Add(name);

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    /// <summary>Nothing is heard: the source keeps its clip, volume, pitch and whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;

        public AudioClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public float pitch
        {
            get => m_Pitch;
            set => m_Pitch = value;
        }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Pause because no clip ever ends here; in Unity it turns false
        /// when a non-looping clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp01(value);
        }

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        public bool blocksRaycasts
        {
            get => m_BlocksRaycasts;
            set => m_BlocksRaycasts = value;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>No renderer: writes a blank PNG to persistentDataPath/filename.</summary>
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Texture2D.BlankPng);
            Debug.Log("Screenshot saved: " + path);
        }
    }

    /// <summary>Fetches its URL at once: http(s) with a real GET, file:// from the disk.</summary>
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url)
        {
            try
            {
                // The download blocks the constructor until it ends or ten seconds pass; Unity's
                // WWW fetches in the background.
                bytes = url.StartsWith("file://")
                    ? File.ReadAllBytes(url.Substring("file://".Length))
                    : client.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        private readonly byte[] bytes;

        public string error { get; }

        public Texture2D texture => bytes == null ? null : new Texture2D(bytes);

        public override bool keepWaiting => false;
    }
}
