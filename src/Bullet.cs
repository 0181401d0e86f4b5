/*
 * Moves a projectile each frame along its rotation and tests its box against map tiles, the HUD
 * area, every player and the pickup box held by Game1. Hits are reported by setting colised, and
 * players are damaged according to the bullet type. Load must run before Update or Draw, because
 * it fills the textures, the scale and the first collision box they read. When a flagged hit
 * leaves a living player at zero health, Update starts an explosion and a shared static timer, and
 * that timer's tick later respawns dead players who still have lives.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Windows.Forms;

namespace WindowsGame1
{
    public class Bullet
    {
        /// <summary>
        /// The type sets the step length, the damage dealt and the texture drawn, and it decides
        /// whether a tile hit tests the tile's edge strips.
        /// </summary>
        public enum BulletType
        {
            normal,
            ricochet,
            fast,
            strong
        }

        /// <summary>
        /// Load fills this and the two textures below; Draw picks one of them by type.
        /// </summary>
        public Texture2D tex2D;
        public Texture2D tex2D_fast;
        public Texture2D tex2D_strong;
        public Vector2 pos;
        public Rectangle colisionBox;
        public float rotation;
        public float speed;
        /// <summary>
        /// Load sets the scale so that a square texture draws 9 pixels wide. A 36-pixel texture
        /// gives 1 / (36 / 9) = 0.25, while a non-square texture keeps 1.
        /// </summary>
        public float scale = 1;

        public static float reloadtime = 1;

        public bool solid = false;
        /// <summary>
        /// Update sets this on any hit and nothing in this class clears it.
        /// </summary>
        public bool colised = false;

        /// <summary>
        /// Compared with Player.id, so a bullet never damages or flags the player whose id it
        /// carries.
        /// </summary>
        public int ownerid = 0;

        public BulletType type = BulletType.normal;
        /// <summary>
        /// One Windows Forms timer is shared by all bullets. Each kill restarts it, and its own
        /// tick stops it.
        /// </summary>
        private static Timer timer = new Timer();

        /// <summary>
        /// Returns the same object it was given, with textures loaded, speed 8 and rotation 0.
        /// </summary>
        public static Bullet Load(Bullet bu, Vector2 pos, ContentManager Content)
        {
            bu.tex2D = Content.Load<Texture2D>("Bullets/Bullet");
            bu.tex2D_fast = Content.Load<Texture2D>("Bullets/Bullet_fast");
            bu.tex2D_strong = Content.Load<Texture2D>("Bullets/Bullet_strong");

            bu.pos = pos;
            bu.rotation = 0;
            bu.speed = 8;

            if (bu.tex2D.Bounds.Height == bu.tex2D.Bounds.Width)
                bu.scale = 1f / (bu.tex2D.Bounds.Width / 9f);

            // The box is 10x10, with its corner at pos plus half the scaled texture size minus 10.
            // For a 9-pixel scaled texture at X 100 that is 100 + 4.5 - 10 = 94.5, which truncates
            // to 94.
            bu.colisionBox = new Rectangle(
                (int)(bu.pos.X + ((bu.tex2D.Bounds.Width * bu.scale) / 2) - 10),
                (int)(bu.pos.Y + ((bu.tex2D.Bounds.Height * bu.scale) / 2) - 10), 10, 10);

            return bu;
        }

        public static Bullet Update(Bullet bu, HUD hud, out List<Player> pl2, Game1 game1, ContentManager Content )
        {
            // Per-frame step: normal and ricochet move speed (8), fast moves speed+3 (11), strong
            // moves speed-2 (6).
            if (bu.type == BulletType.normal || bu.type == BulletType.ricochet)
            {
                // Rotation runs clockwise from straight up: 0 moves toward smaller Y, and π/2
                // moves toward larger X.
                bu.pos.Y -= bu.speed * (float)Math.Cos(bu.rotation);
                bu.pos.X += bu.speed * (float)Math.Sin(bu.rotation);
            }
            else if ( bu.type == BulletType.fast )
            {
                bu.pos.Y -= (bu.speed+3) * (float)Math.Cos(bu.rotation);
                bu.pos.X += (bu.speed+3) * (float)Math.Sin(bu.rotation);
            }
            else if( bu.type == BulletType.strong )
            {
                bu.pos.Y -= (bu.speed - 2) * (float)Math.Cos(bu.rotation);
                bu.pos.X += (bu.speed - 2) * (float)Math.Sin(bu.rotation);
            }
            

            GameEnvironment ge = Game1.GetGameEnvironment();
            List<Tile> tiles = Game1.GetGameEnvironment().tiles;
            // Every player in ge.players is added here, hit or not, and the list is handed back
            // through pl2.
            List<Player> players = new List<Player>();

            for (int i = 0; i < tiles.Count; i++)
            {
                // The box is rebuilt only at the end of Update, so all tests in this call use the
                // previous frame's position.
                if (BoxColision.GetColision(bu.colisionBox, tiles[i].colisionBox).colision)
                {
                    if (bu.type == BulletType.normal || bu.type == BulletType.fast || bu.type == BulletType.strong)
                    {
                        bu.colised = true;
                    }
                    else if( bu.type == BulletType.ricochet )
                    {
                        
                        // A ricochet bullet tests four 5-pixel strips along the tile's edges and
                        // prints the side it touched. For a 64x64 tile at (0,0) the strips are up
                        // (5,-5,59,5), down (5,54,59,5), left (-5,5,5,59) and right (54,5,5,59).
                        Rectangle r = new Rectangle();

                        r.X = tiles[i].colisionBox.X + 5;
                        r.Y = tiles[i].colisionBox.Y - 5;
                        r.Width = tiles[i].colisionBox.Width - 5;
                        r.Height = 5;

                        if (BoxColision.GetColision(bu.colisionBox, r).colision)
                        {
                            bu.colised = true;
                            ge.console.Print("up");
                        }

                        r.X = tiles[i].colisionBox.X + 5;
                        r.Y = tiles[i].colisionBox.Y + tiles[i].colisionBox.Height - 10;
                        r.Width = tiles[i].colisionBox.Width - 5;
                        r.Height = 5;

                        if (BoxColision.GetColision(bu.colisionBox, r).colision)
                        {
                            bu.colised = true;
                            ge.console.Print("down");
                        }

                        r.X = tiles[i].colisionBox.X - 5;
                        r.Y = tiles[i].colisionBox.Y + 5;
                        r.Width = 5;
                        r.Height = tiles[i].colisionBox.Height - 5;

                        if (BoxColision.GetColision(bu.colisionBox, r).colision)
                        {
                            bu.colised = true;
                            ge.console.Print("left");
                        }

                        r.X = tiles[i].colisionBox.X + tiles[i].colisionBox.Width - 10;
                        r.Y = tiles[i].colisionBox.Y + 5;
                        r.Width = 5;
                        r.Height = tiles[i].colisionBox.Height - 5;

                        if (BoxColision.GetColision(bu.colisionBox, r).colision)
                        {
                            bu.colised = true;
                            ge.console.Print("right");
                        }

                    }

                    // Any bullet type lowers a CobbleStone tile's health by one for each frame it
                    // overlaps that tile.
                    if (tiles[i].type == Tile.TileTypes.CobbleStone)
                    {
                        tiles[i].health--;
                    }
                }

                // This test sits inside the tile loop, so it repeats once per tile and does not
                // run when the list is empty. Only normal and ricochet bullets stop at the HUD.
                if( BoxColision.GetColision( bu.colisionBox, hud.hudrect ).colision  )
                {
                    if (bu.type == BulletType.normal)
                    {
                        bu.colised = true;
                    }
                    else if (bu.type == BulletType.ricochet)
                    {
                        bu.colised = true;
                    }

                }
            }

            foreach (Player p in ge.players)
            {
                // Damage is 5 for normal, 4 for fast and 6 for strong bullets. A ricochet bullet
                // is flagged but deals none.
                if (BoxColision.GetColision(bu.colisionBox, p.colisionBox).colision && bu.ownerid != p.id && !p.isdead)
                {
                    bu.colised = true;
                    if (bu.type == BulletType.normal)
                    {
                        p.stats.health -= 5;
                    }
                    else if( bu.type == BulletType.fast )
                    {
                        p.stats.health -= 4;
                    }
                    else if( bu.type == BulletType.strong )
                    {
                        p.stats.health -= 6;
                    }
                }
                players.Add(p);
            }

            if( BoxColision.GetColision( bu.colisionBox, game1.box ).colision )
            {
                // Moving the box to (-100,-100) puts it off screen, and timer1 is enabled at the
                // same time.
                game1.box.X = -100;
                game1.box.Y = -100;
                game1.timer1.Enabled = true;
                bu.colised = true;
            }

            for (int i = 0; i < players.Count; i++)
            {
                // Runs only while this bullet's colised is set, whichever target set it. The
                // isdead check keeps a death from being counted twice.
                if (players[i].stats.health <= 0 && bu.colised == true)
                {
                    if (!players[i].isdead)
                    {
                        game1.explosions.Add(new Explosion(ge.textures.explosions, players[i].pos));

                        SoundManager.PlayEffect(SoundManager.FXtype.explosion, 0.5f, Content);
                        // Each kill restarts the 2000 ms wait before respawn.
                        timer.Interval = 2000;
                        // The handler is removed before it is added, so one tick calls timer_Tick
                        // once however many kills there were.
                        timer.Tick -= new EventHandler(timer_Tick);
                        timer.Tick += new EventHandler(timer_Tick);
                        timer.Start();

                        players[i].isdead = true;
                        players[i].stats.lives--;

                        players[i].bulletType = BulletType.normal;
                    }
                }
            }

            // The box is rebuilt from the new position with the same -10 offset as in Load.
            bu.colisionBox.X = (int)(bu.pos.X + ((bu.tex2D.Bounds.Width * bu.scale) / 2) - 10);
            bu.colisionBox.Y = (int)(bu.pos.Y + ((bu.tex2D.Bounds.Height * bu.scale) / 2) - 10);
            pl2 = players;
            return bu;
        }

        /// <summary>
        /// Respawns every dead player with lives above zero at full health 100, then stops the
        /// timer so each start gives one tick. Players with no lives stay dead.
        /// </summary>
        private static void timer_Tick(object sender, EventArgs e)
        {
            foreach (Player p in Game1.ge.players)
            {
                if (p.isdead && p.stats.lives > 0)
                {
                    p.Respawn(Game1.ge, true);
                    p.stats.health = 100;
                }
            }

            timer.Stop();
        }

        /// <summary>
        /// Ignores ge and returns a new Bullet with default fields and no textures.
        /// </summary>
        public static Bullet Colision(GameEnvironment ge)
        {


            return new Bullet();
        }

        /// <summary>
        /// Each branch rotates about the centre of tex2D and uses the scale computed from tex2D,
        /// whichever texture it draws. A ricochet bullet matches no branch.
        /// </summary>
        public static void Draw(Bullet bu, SpriteBatch spriteBatch)
        {
            if (bu.type == BulletType.normal)
            {
                spriteBatch.Draw(bu.tex2D, bu.pos, null, Color.White, bu.rotation,
                new Vector2(bu.tex2D.Width / 2, bu.tex2D.Height / 2), bu.scale, SpriteEffects.None, 0);
            }
            else if (bu.type == BulletType.fast)
            {
                spriteBatch.Draw(bu.tex2D_fast, bu.pos, null, Color.White, bu.rotation,
                    new Vector2(bu.tex2D.Width / 2, bu.tex2D.Height / 2), bu.scale, SpriteEffects.None, 0);
            }
            else if (bu.type == BulletType.strong)
            {
                spriteBatch.Draw(bu.tex2D_strong, bu.pos, null, Color.White, bu.rotation,
                    new Vector2(bu.tex2D.Width / 2, bu.tex2D.Height / 2), bu.scale, SpriteEffects.None, 0);
            }


        }
    }
}
