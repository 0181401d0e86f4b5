using System.Diagnostics;
using Microsoft.Xna.Framework;
using Xunit;

// Game1.ge is static and WinForms wants one thread at a time: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsGame1.Tests
{
    /// <summary>
    /// The game as Program starts it, with Initialize and Update reachable from the tests.
    /// </summary>
    public class TestGame : Game1
    {
        static TestGame shared;

        /// <summary>
        /// One initialised game for all tests. Updates run as with the console's debug on, since
        /// the game window is never the active one here.
        /// </summary>
        public static TestGame Shared
        {
            get
            {
                if (shared == null)
                {
                    shared = new TestGame();
                    shared.Initialize();
                    shared.debug = true;
                }
                return shared;
            }
        }

        public static TestGame StartMatch()
        {
            Shared.StartNewGame("Ann", "Bob", "Arena", 3);
            return shared;
        }

        public void Step(int updates)
        {
            for (int i = 0; i < updates; i++)
                Update(new GameTime());
        }

        public void Frame()
        {
            Draw(new GameTime());
        }

        /// <summary>
        /// Holds a key down on the X server, as a player does, for some updates, then lets it go
        /// and updates once more so the game sees it released.
        /// </summary>
        public void Hold(string key, int updates)
        {
            Process.Start("xdotool", "keydown " + key).WaitForExit();
            try
            {
                Step(updates);
            }
            finally
            {
                Process.Start("xdotool", "keyup " + key).WaitForExit();
            }
            Step(1);
        }

        public static void Place(Player p, float x, float y)
        {
            p.pos = new Vector2(x, y);
            p.rotation = 0;
        }
    }
}
