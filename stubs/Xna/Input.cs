// A stand-in for the XNA Framework 4.0 input: keyboard and mouse are read from the X server (libX11),
// the whole device's state at the moment of the call, as XNA's, whichever window has the focus.
// (WinForms key events under Mono cannot tell Left from Right Control or Alt.) No display: all up.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Input
{
    // XNA's values (Windows virtual-key codes), only for the keys the game uses.
    public enum Keys
    {
        Escape = 27, Left = 37, Up = 38, Right = 39, Down = 40, A = 65, D = 68, M = 77, S = 83, W = 87,
        F6 = 117, F12 = 123, LeftControl = 162, RightControl = 163, LeftAlt = 164, RightAlt = 165
    }

    public enum ButtonState { Released, Pressed }

    public struct KeyboardState
    {
        readonly int down; // a bit for each of Keyboard.Known

        internal KeyboardState(int down) { this.down = down; }

        public bool IsKeyDown(Keys key)
        {
            int i = Array.IndexOf(Keyboard.Known, key);
            return i >= 0 && (down >> i & 1) != 0;
        }

        public bool IsKeyUp(Keys key) => !IsKeyDown(key);
    }

    public struct MouseState
    {
        internal MouseState(int x, int y, ButtonState left, ButtonState right) : this()
        {
            X = x; Y = y; LeftButton = left; RightButton = right;
        }

        public int X { get; }
        public int Y { get; }
        public ButtonState LeftButton { get; }
        public ButtonState RightButton { get; }
    }

    public static class Keyboard
    {
        internal static readonly Keys[] Known =
        {
            Keys.Escape, Keys.Left, Keys.Up, Keys.Right, Keys.Down, Keys.A, Keys.D, Keys.M, Keys.S, Keys.W,
            Keys.F6, Keys.F12, Keys.LeftControl, Keys.RightControl, Keys.LeftAlt, Keys.RightAlt
        };
        static readonly int[] keysyms =
        {
            0xff1b, 0xff51, 0xff52, 0xff53, 0xff54, 'a', 'd', 'm', 's', 'w',
            0xffc3, 0xffc9, 0xffe3, 0xffe4, 0xffe9, 0xffea
        };
        static readonly byte[] keymap = new byte[32];

        public static KeyboardState GetState()
        {
            int down = 0;
            lock (X11.Lock)
            {
                IntPtr display = X11.Display;
                if (display == IntPtr.Zero)
                    return new KeyboardState();
                X11.XQueryKeymap(display, keymap);
                for (int i = 0; i < Known.Length; i++)
                {
                    int code = X11.XKeysymToKeycode(display, (IntPtr)keysyms[i]);
                    if (code == 0 && Known[i] == Keys.RightAlt)
                        code = X11.XKeysymToKeycode(display, (IntPtr)0xfe03); // ISO_Level3_Shift
                    if (code != 0 && (keymap[code / 8] >> code % 8 & 1) != 0)
                        down |= 1 << i;
                }
            }
            return new KeyboardState(down);
        }
    }

    public static class Mouse
    {
        // The position is in the game window's client area.
        public static MouseState GetState()
        {
            int x, y;
            uint mask;
            lock (X11.Lock)
            {
                IntPtr display = X11.Display;
                if (display == IntPtr.Zero || !X11.XQueryPointer(display, X11.XDefaultRootWindow(display),
                    out _, out _, out x, out y, out _, out _, out mask))
                    return new MouseState();
            }
            System.Drawing.Point origin = Game.Current?.ClientOrigin ?? System.Drawing.Point.Empty;
            return new MouseState(x - origin.X, y - origin.Y,
                (mask & 1 << 8) != 0 ? ButtonState.Pressed : ButtonState.Released,   // Button1Mask
                (mask & 1 << 10) != 0 ? ButtonState.Pressed : ButtonState.Released);  // Button3Mask
        }
    }

    // A connection of our own to the X server, opened at first use; calls are made under Lock.
    static class X11
    {
        internal static readonly object Lock = new object();
        internal static readonly IntPtr Display = Open();

        static IntPtr Open()
        {
            try { return XOpenDisplay(IntPtr.Zero); }
            catch (DllNotFoundException) { return IntPtr.Zero; }
        }

        const string Lib = "libX11.so.6";
        [DllImport(Lib)] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport(Lib)] internal static extern int XQueryKeymap(IntPtr display, byte[] keys);
        [DllImport(Lib)] internal static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport(Lib)] internal static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport(Lib)] internal static extern bool XQueryPointer(IntPtr display, IntPtr window, out IntPtr root,
            out IntPtr child, out int rootX, out int rootY, out int winX, out int winY, out uint mask);
    }
}
