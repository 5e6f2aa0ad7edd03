// Stands in for Unity's assets and their renderers, blank placeholders that keep what the scripts set:
// Sprite, Texture2D, AudioClip, AudioSource, Font, TextAsset, Renderer, SpriteRenderer, Canvas, CanvasGroup.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Rect rect { get; set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
    }

    public enum TextureFormat { RGBA32 = 4, DXT5 = 12 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        byte[] png;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public TextureFormat format { get { return TextureFormat.RGBA32; } }

        // A PNG's size is read from its header; anything else gives Unity's 8x8 "missing" texture.
        internal static Texture2D FromBytes(byte[] bytes)
        {
            bool isPng = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
            if (!isPng) return new Texture2D(8, 8);
            return new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20)) { png = bytes };
        }
        static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

        // The PNG it was loaded from, else a blank 1x1 PNG (nothing is drawn here).
        public byte[] EncodeToPNG()
        {
            return png ?? Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
        }
    }

    public sealed class AudioClip : Object { }
    public sealed class Font : Object { }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text = "") { this.text = text; }
        public string text { get; private set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class CanvasGroup : Behaviour { }
}
