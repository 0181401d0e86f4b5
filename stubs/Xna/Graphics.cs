// A stand-in for the XNA Framework 4.0 graphics: no GPU; sprites and text are drawn at once, in call
// order, with System.Drawing (GDI+) on a 32bpp ARGB back buffer. Sprite effects and layer depth are ignored.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using Gdi = System.Drawing;
using XColor = Microsoft.Xna.Framework.Color;
using XRectangle = Microsoft.Xna.Framework.Rectangle;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// SpriteBatch paints each sprite straight onto the device's back buffer through GDI+. Plain
    /// copies go through a rectangle, while rotated or stretched sprites go through a parallelogram
    /// of three corners, and a colour matrix applies the tint. Texture2D wraps a Bitmap.
    /// GraphicsDevice owns the back buffer and the Graphics drawn on it, and Resize replaces both.
    /// </summary>
    public enum SpriteEffects { None = 0, FlipHorizontally = 1, FlipVertically = 2 }

    public class GraphicsDevice
    {
        internal Bitmap BackBuffer;
        internal Gdi.Graphics Target;

        internal GraphicsDevice() { }

        internal void Resize(int width, int height)
        {
            Release();
            BackBuffer = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            Target = Gdi.Graphics.FromImage(BackBuffer);
            Target.CompositingQuality = CompositingQuality.HighSpeed;
            Target.InterpolationMode = InterpolationMode.NearestNeighbor; // quicker under libgdiplus,
            Target.PixelOffsetMode = PixelOffsetMode.Half;                // which filters anyway
            Target.TextRenderingHint = TextRenderingHint.AntiAlias;
        }

        internal void Release()
        {
            Target?.Dispose();
            BackBuffer?.Dispose();
        }

        public void Clear(XColor color) => Target.Clear(SpriteBatch.ToGdi(color));
    }

    public class Texture2D
    {
        internal readonly Bitmap Bitmap;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(new Bitmap(width, height, PixelFormat.Format32bppArgb)) { } // transparent

        internal Texture2D(Bitmap bitmap) { Bitmap = bitmap; }

        public int Width => Bitmap.Width;
        public int Height => Bitmap.Height;
        public XRectangle Bounds => new XRectangle(0, 0, Width, Height);

        // Colours row by row, as XNA's SetData<Color>.
        public void SetData<T>(T[] data) where T : struct
        {
            // Only Color[] is accepted in this stub, where XNA's SetData<T> also takes other
            // struct element types.
            var colors = data as XColor[] ?? throw new NotSupportedException("SetData takes Color[] only");
            var argb = new int[Math.Min(colors.Length, Width * Height)];
            for (int i = 0; i < argb.Length; i++)
                argb[i] = SpriteBatch.ToGdi(colors[i]).ToArgb();
            BitmapData bits = Bitmap.LockBits(new Gdi.Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly,
                PixelFormat.Format32bppArgb);
            Marshal.Copy(argb, 0, bits.Scan0, argb.Length); // 32bpp rows have no padding
            Bitmap.UnlockBits(bits);
        }
    }

    public class SpriteFont
    {
        internal static readonly StringFormat Format = (StringFormat)StringFormat.GenericTypographic.Clone();
        static readonly Gdi.Graphics measurer = Gdi.Graphics.FromImage(new Bitmap(1, 1));
        internal readonly Font Font;

        static SpriteFont() { Format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces; }

        internal SpriteFont(Font font) { Font = font; }

        // The size of the text as DrawString draws it.
        public Vector2 MeasureString(string text)
        {
            lock (measurer)
            {
                SizeF size = measurer.MeasureString(text, Font, PointF.Empty, Format);
                return new Vector2(size.Width, size.Height);
            }
        }
    }

    public class SpriteBatch
    {
        readonly GraphicsDevice device;
        readonly ImageAttributes tint = new ImageAttributes();
        readonly ColorMatrix matrix = new ColorMatrix();
        readonly PointF[] corners = new PointF[3];
        readonly SolidBrush brush = new SolidBrush(Gdi.Color.Black);

        public SpriteBatch(GraphicsDevice graphicsDevice) { device = graphicsDevice; }

        /// <summary>
        /// Begin and End do nothing in this stub, so a Draw call without Begin still draws, where
        /// XNA throws InvalidOperationException.
        /// </summary>
        public void Begin() { }
        public void End() { }

        public void Draw(Texture2D texture, XRectangle destinationRectangle, XColor color)
        {
            XRectangle d = destinationRectangle;
            DrawRectangle(texture, texture.Bounds, d.X, d.Y, d.Width, d.Height, color);
        }

        public void Draw(Texture2D texture, Vector2 position, XColor color) =>
            Draw(texture, position, null, color, 0f, new Vector2(0f), 1f, SpriteEffects.None, 0f);

        // As XNA: the origin (in source pixels, scaled) goes to position; rotation is clockwise in
        // radians about position.
        public void Draw(Texture2D texture, Vector2 position, XRectangle? sourceRectangle, XColor color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            XRectangle s = sourceRectangle ?? texture.Bounds;
            if (rotation == 0f)
            {
                DrawRectangle(texture, s, (float)Math.Round(position.X - origin.X * scale),
                    (float)Math.Round(position.Y - origin.Y * scale),
                    (float)Math.Round(s.Width * scale), (float)Math.Round(s.Height * scale), color);
                return;
            }
            float cos = (float)Math.Cos(rotation) * scale, sin = (float)Math.Sin(rotation) * scale;
            float left = -origin.X, top = -origin.Y, right = left + s.Width, bottom = top + s.Height;
            corners[0] = new PointF(position.X + left * cos - top * sin, position.Y + left * sin + top * cos);
            corners[1] = new PointF(position.X + right * cos - top * sin, position.Y + right * sin + top * cos);
            corners[2] = new PointF(position.X + left * cos - bottom * sin, position.Y + left * sin + bottom * cos);
            Paint(texture, new RectangleF(s.X, s.Y, s.Width, s.Height), color);
        }

        void DrawRectangle(Texture2D texture, XRectangle s, float x, float y, float width, float height, XColor color)
        {
            if (width <= 0 || height <= 0) // nothing to see; cairo fails on an empty parallelogram
                return;
            if (width == s.Width && height == s.Height) // not stretched: the quickest call
            {
                device.Target.DrawImage(texture.Bitmap, new Gdi.Rectangle((int)x, (int)y, s.Width, s.Height),
                    s.X, s.Y, s.Width, s.Height, GraphicsUnit.Pixel, Attributes(color));
                return;
            }
            // libgdiplus always filters a stretched image, fading it into transparency past its edges:
            // a stretched side is sampled from half a pixel inside instead (as XNA's clamp).
            float insetX = width == s.Width ? 0f : Math.Min(0.5f, (s.Width - 0.001f) / 2);
            float insetY = height == s.Height ? 0f : Math.Min(0.5f, (s.Height - 0.001f) / 2);
            corners[0] = new PointF(x, y);
            corners[1] = new PointF(x + width, y);
            corners[2] = new PointF(x, y + height);
            Paint(texture, new RectangleF(s.X + insetX, s.Y + insetY, s.Width - 2 * insetX, s.Height - 2 * insetY), color);
        }

        // Onto the parallelogram of corners: libgdiplus's rectangle overloads do not stretch an image
        // when only one of its sides changes size.
        void Paint(Texture2D texture, RectangleF source, XColor color) =>
            device.Target.DrawImage(texture.Bitmap, corners, source, GraphicsUnit.Pixel, Attributes(color));

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, XColor color)
        {
            brush.Color = ToGdi(color);
            device.Target.DrawString(text, spriteFont.Font, brush, position.X, position.Y, SpriteFont.Format);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, XColor color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            device.Target.TranslateTransform(position.X, position.Y);
            device.Target.RotateTransform(MathHelper.ToDegrees(rotation));
            device.Target.ScaleTransform(scale, scale);
            DrawString(spriteFont, text, new Vector2(-origin.X, -origin.Y), color);
            device.Target.ResetTransform();
        }

        internal static Gdi.Color ToGdi(XColor c) => Gdi.Color.FromArgb(c.A, c.R, c.G, c.B);

        // The tint multiplies each channel: nothing to do for white, else a colour matrix.
        ImageAttributes Attributes(XColor c)
        {
            if (c.R == 255 && c.G == 255 && c.B == 255 && c.A == 255)
                return null;
            matrix.Matrix00 = c.R / 255f;
            matrix.Matrix11 = c.G / 255f;
            matrix.Matrix22 = c.B / 255f;
            matrix.Matrix33 = c.A / 255f;
            tint.SetColorMatrix(matrix);
            return tint;
        }
    }
}
