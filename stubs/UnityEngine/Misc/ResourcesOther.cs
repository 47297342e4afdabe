// Stand-in for the engine's Resources (UnityEngine), the asset kinds besides views and text: Sprite/Texture2D from a .png, AudioClip from a .wav.
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class Resources
    {
        /// <summary>
        /// Builds a Texture2D or centre-pivot Sprite from a .png file, or an AudioClip from a .wav,
        /// on disk; Unity loads imported assets instead.
        /// </summary>
        static partial void LoadOther(Type type, string fullPathWithoutExtension, ref Object result)
        {
            string name = Path.GetFileName(fullPathWithoutExtension);
            if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture))
            {
                string png = fullPathWithoutExtension + ".png";
                if (!File.Exists(png))
                {
                    return;
                }
                Texture2D texture = new Texture2D(0, 0) { name = name };
                texture.LoadImage(File.ReadAllBytes(png));
                result = texture;
                if (type == typeof(Sprite))
                {
                    Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    sprite.name = name;
                    result = sprite;
                }
            }
            else if (type == typeof(AudioClip))
            {
                string wav = fullPathWithoutExtension + ".wav";
                if (File.Exists(wav))
                {
                    result = AudioClip.FromWav(name, File.ReadAllBytes(wav));
                }
            }
        }
    }
}
