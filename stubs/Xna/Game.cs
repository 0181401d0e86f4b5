// A stand-in for the XNA Framework 4.0: the game loop runs on a Windows Forms window, on the UI thread
// inside Application.Run (so the game's own WinForms timers and forms keep working); the back buffer
// is a System.Drawing bitmap painted on that window. There is no GPU.
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Gdi = System.Drawing;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        internal static Game Current; // Mouse reports in its window
        internal readonly GameForm Form;
        internal Gdi.Point ClientOrigin; // the client area's screen position
        readonly GameTime time = new GameTime();
        readonly Stopwatch clock = new Stopwatch();
        long steps;
        int pending;
        bool ticking;
        Exception failure;

        public Game()
        {
            Form = new GameForm(this);
            Form.Handle.ToInt64(); // created now, so that Control.FromHandle finds the form
            Content = new ContentManager();
            Window = new GameWindow(this);
            Current = this;
        }

        public GameWindow Window { get; }
        public ContentManager Content { get; }
        public GraphicsDevice GraphicsDevice { get; internal set; }
        public bool IsActive => System.Windows.Forms.Form.ActiveForm == Form;
        public bool IsMouseVisible { get; set; }

        public void Run()
        {
            Initialize();
            clock.Start();
            new Thread(Pace) { IsBackground = true }.Start();
            Application.Run(Form);
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
            UnloadContent();
        }

        public void Exit() => Form.Close();

        public void Dispose()
        {
            Form.Dispose();
            GraphicsDevice?.Release();
        }

        protected virtual void Initialize() => LoadContent();
        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }

        bool Closed => Form.IsClosed || Form.IsDisposed;

        internal void RefreshOrigin() => ClientOrigin = Form.PointToScreen(Gdi.Point.Empty);

        // Mono's WinForms timer fires at best every 20 ms or so (its message loop waits 15 ms at least),
        // so this thread posts a tick to the UI thread at each 1/60 s instead.
        void Pace()
        {
            Action tick = Tick;
            for (long k = 1; !Closed; k++)
            {
                long wait = (k * 1000 + 59) / 60 - clock.ElapsedMilliseconds;
                if (wait > 0)
                    Thread.Sleep((int)wait);
                else if (wait < -100)
                    k = clock.ElapsedMilliseconds * 60 / 1000; // far behind: go on from now
                if (Interlocked.Exchange(ref pending, 1) == 0)
                {
                    try { Form.BeginInvoke(tick); }
                    catch (InvalidOperationException) { return; } // the form is gone
                }
            }
        }

        // A fixed time step as XNA's: one Update per 1/60 s of real time (up to 5 in a row to catch up),
        // then one Draw. An exception closes the window and is thrown from Run.
        void Tick()
        {
            Interlocked.Exchange(ref pending, 0);
            if (ticking || Closed) // ticking: a modal loop inside Update or Draw
                return;
            ticking = true;
            try
            {
                RefreshOrigin();
                long due = clock.ElapsedTicks * 60 / Stopwatch.Frequency, n = 0;
                for (; steps < due && n < 5 && !Closed; n++, steps++)
                    Update(time);
                steps = due;
                if (n > 0 && !Closed)
                    Draw(time);
                if (n > 0 && !Closed)
                    Form.Present();
            }
            catch (Exception ex)
            {
                failure = ex;
                Form.Close();
            }
            ticking = false;
        }
    }

    sealed class GameForm : Form
    {
        readonly Game game;
        internal bool IsClosed;

        internal GameForm(Game game)
        {
            this.game = game;
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "WindowsGame1";
        }

        internal void Present()
        {
            using (var g = CreateGraphics())
                Blit(g);
        }

        void Blit(Gdi.Graphics g)
        {
            Gdi.Bitmap b = game.GraphicsDevice?.BackBuffer;
            if (b == null)
                return;
            g.CompositingMode = Gdi.Drawing2D.CompositingMode.SourceCopy;
            g.DrawImage(b, new Gdi.Rectangle(0, 0, b.Width, b.Height), 0, 0, b.Width, b.Height, Gdi.GraphicsUnit.Pixel);
        }

        protected override void OnPaintBackground(PaintEventArgs e) { }
        protected override void OnPaint(PaintEventArgs e) => Blit(e.Graphics);

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            IsClosed = true;
            base.OnFormClosed(e);
        }
    }

    public class GameWindow
    {
        readonly Game game;

        internal GameWindow(Game game) { this.game = game; }

        public IntPtr Handle => game.Form.Handle;

        public Rectangle ClientBounds => new Rectangle(game.ClientOrigin.X, game.ClientOrigin.Y,
            game.Form.ClientSize.Width, game.Form.ClientSize.Height);
    }

    public class GraphicsDeviceManager
    {
        readonly Game game;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            game.GraphicsDevice = new GraphicsDevice();
            ApplyChanges();
        }

        public int PreferredBackBufferWidth { get; set; } = 800;
        public int PreferredBackBufferHeight { get; set; } = 480;

        public void ApplyChanges()
        {
            game.Form.ClientSize = new Gdi.Size(PreferredBackBufferWidth, PreferredBackBufferHeight);
            game.GraphicsDevice.Resize(PreferredBackBufferWidth, PreferredBackBufferHeight);
            game.RefreshOrigin();
        }
    }

    public class GameTime
    {
        public TimeSpan ElapsedGameTime => TimeSpan.FromTicks(166667); // 1/60 s, XNA's fixed time step
    }
}
