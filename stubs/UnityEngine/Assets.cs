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

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        byte[] png;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        // As WWW.texture loads them: a PNG as ARGB32, a JPG as RGB24, their size read from their headers (a JPG's in its
        // frame header, marker C0-C3); anything else (a failed load) gives an 8x8 stand-in for Unity's question-mark
        // texture, in a new Texture2D's format (RGBA32), which no loaded image reports.
        internal static Texture2D FromBytes(byte[] bytes)
        {
            bool isPng = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
            bool isJpg = bytes.Length >= 4 && bytes[0] == 0xFF && bytes[1] == 0xD8;
            for (int i = 2; isJpg && i + 8 < bytes.Length; i += 2 + (bytes[i + 2] << 8 | bytes[i + 3]))
                if (bytes[i + 1] >= 0xC0 && bytes[i + 1] <= 0xC3) return new Texture2D(bytes[i + 7] << 8 | bytes[i + 8], bytes[i + 5] << 8 | bytes[i + 6]) { format = TextureFormat.RGB24 };
            if (!isPng) return new Texture2D(8, 8);
            return new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20)) { png = bytes, format = TextureFormat.ARGB32 };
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
