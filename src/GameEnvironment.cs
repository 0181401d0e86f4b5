using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1
{
    /// <summary>
    /// Everything a match and the menu share: the lists of the play area, the loaded textures,
    /// the key latches, the console and the soundtrack.
    /// </summary>
    public class GameEnvironment
    {
        public List<Tile> tiles = new List<Tile>();
        public List<Vector2> spawnpoints = new List<Vector2>();
        public List<Player> players = new List<Player>();
        public List<Bullet> bullets = new List<Bullet>();
        public List<MenuButton> menubuttons = new List<MenuButton>();
        public Textures textures = new Textures();
        public KeyReload keyReload = new KeyReload();
        public ConsoleLib.FormConsole console;
        public Soundtrack soundTrack = new Soundtrack();

        public class Textures
        {
            public Texture2D menu1_frame;
            public Texture2D logo;
            public Texture2D background_dirt;
            public Texture2D holoGray;
            public Texture2D upjs;
            public Texture2D upjs_big;
            public Texture2D box_health;
            public Texture2D box_fast_bullet;
            public Texture2D box_strong_bullet;
            public Texture2D explosions;
            public Texture2D end_frame;
            public Texture2D star_center;
            public SpriteFont comic_sans;
        }

        /// <summary>
        /// Edge latches: 1 while the key or button is held after it has acted, 0 once released.
        /// </summary>
        public class KeyReload
        {
            public int Esc;
            public int M;
            public int LeftMouse;
            public int RightMouse;
        }
    }
}
