// A stand-in for the XNA Framework 4.0 content manager: it reads the source files, not compiled .xnb:
// <name>.png textures, XNA's <name>.spritefont XML, <name>.wav songs and sound effects.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        internal ContentManager() { }

        // Relative to the application's folder (beside the .exe, XNA's title location).
        public string RootDirectory { get; set; } = "";

        // Cached per asset name; a missing file throws FileNotFoundException.
        public T Load<T>(string assetName)
        {
            if (!loaded.TryGetValue(assetName, out object asset))
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RootDirectory,
                    assetName.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar));
                if (typeof(T) == typeof(Texture2D))
                    asset = LoadTexture(path + ".png");
                else if (typeof(T) == typeof(SpriteFont))
                    asset = LoadFont(path + ".spritefont");
                else if (typeof(T) == typeof(Song))
                    asset = new Song(path + ".wav");
                else if (typeof(T) == typeof(SoundEffect))
                    asset = new SoundEffect(path + ".wav");
                else
                    throw new NotSupportedException("Cannot load a " + typeof(T).Name);
                loaded[assetName] = asset;
            }
            return (T)asset;
        }

        public void Unload() => loaded.Clear();

        // A 32bpp ARGB copy, so that the file is not kept open.
        static Texture2D LoadTexture(string file)
        {
            using (var image = new Bitmap(new MemoryStream(File.ReadAllBytes(file))))
            {
                var bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
                using (var g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    g.CompositingMode = CompositingMode.SourceCopy;
                    g.DrawImage(image, new System.Drawing.Rectangle(0, 0, image.Width, image.Height),
                        0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                }
                return new Texture2D(bitmap);
            }
        }

        // FontName, Size (points, at 96 dpi as XNA's font processor) and Style (Regular, Bold, Italic or
        // "Bold, Italic") of the .spritefont XML.
        static SpriteFont LoadFont(string file)
        {
            var xml = new XmlDocument();
            xml.Load(file);
            string Value(string name, string fallback)
            {
                XmlNodeList nodes = xml.GetElementsByTagName(name);
                return nodes.Count > 0 ? nodes[0].InnerText.Trim() : fallback;
            }
            float size = float.Parse(Value("Size", "12"), CultureInfo.InvariantCulture);
            var style = (FontStyle)Enum.Parse(typeof(FontStyle), Value("Style", "Regular"), true);
            return new SpriteFont(new Font(Value("FontName", "Arial"), size * 96 / 72, style, GraphicsUnit.Pixel));
        }
    }
}
