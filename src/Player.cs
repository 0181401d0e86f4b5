/*
 * Models a tank that two local players drive from one keyboard. It loads each tank's texture and
 * starting stats, turns key state into movement, turning and a shoot request, and creates bullets.
 * KeyEvents moves the tank and undoes each axis of a step that would overlap a tile or a live
 * opponent. It then rebuilds colisionBox around pos and tests that box against the game's pickup
 * box. Colision clamps pos to the window, Draw renders the sprite centred on pos, and Respawn
 * picks a new spawn point from the shared game environment's spawn and player lists. Load,
 * KeyEvents and Colision are static, change the player passed in and return that same instance.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Windows.Forms;
using System.Timers;
using System.Drawing;
using Point = Microsoft.Xna.Framework.Point;
using Color = Microsoft.Xna.Framework.Color;
using Rectangle = Microsoft.Xna.Framework.Rectangle;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace WindowsGame1
{
    public class Player
    {
        public Texture2D tex2D;
        /// <summary>
        /// Centre of the tank in window pixels: Draw uses the texture centre as origin, and every
        /// collision box is built as pos minus half the texture size.
        /// </summary>
        public Vector2 pos;
        public Rectangle colisionBox;
        public int id;
        public string name;
        /// <summary>
        /// Heading in radians, where 0 faces up the screen (negative Y) and growing values turn
        /// clockwise; the turn keys keep it between 0 and a full turn.
        /// </summary>
        public float rotation;
        /// <summary>
        /// Radians added or removed on each update while a turn key is held; Load sets it to 2.586
        /// degrees.
        /// </summary>
        public float rotspeed;
        /// <summary>
        /// Pixels moved on each update along the heading while a drive key is held; Load sets it to
        /// 4.5.
        /// </summary>
        public float speed;
        public bool solid = true;
        public readonly float scale = 1f;
        public System.Timers.Timer timer = new System.Timers.Timer();
        /// <summary>
        /// Set to true by KeyEvents when the fire key is held and the tank is not dead; nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool shoot = false;
        public bool shooted = false;
        public float elapsed = 0f;
        public Stats stats = new Stats();
        /// <summary>
        /// Dead opponents are skipped by the movement blocking tests; Respawn sets this back to
        /// false.
        /// </summary>
        public bool isdead = false;
        /// <summary>
        /// Copied into each bullet by Shoot; the fast and strong pickups toggle it.
        /// </summary>
        public Bullet.BulletType bulletType = Bullet.BulletType.normal;

        /// <summary>
        /// Builds a bullet at the tank's centre, heading the same way and tagged with the tank's id
        /// and current bullet type, then plays the shoot effect, passing 0.12. It does not read the
        /// shoot flag, so the caller decides when to fire.
        /// </summary>
        public static Bullet Shoot(Player pl, ContentManager Content)
        {

            Bullet b = Bullet.Load(new Bullet(), pl.pos, Content);

            b.pos = new Vector2(pl.pos.X, pl.pos.Y);
            b.rotation = pl.rotation;
            b.ownerid = pl.id;
            b.type = pl.bulletType;
            SoundManager.PlayEffect(SoundManager.FXtype.shoot, 0.12f, Content);
            return b;
        }

        
        /// <summary>
        /// Initialises a tank for player slot id with a texture chosen by id, the given position,
        /// heading 0 (facing up), speed, 100 of 100 health, turn rate and lives. Only ids 1 and 2
        /// assign a texture, and the collision box line reads tex2D, so any other id needs a
        /// texture already set on pl.
        /// </summary>
        public static Player Load(Player pl, Vector2 posi, int id,string name,int maxLives ,ContentManager Content)
        {
            switch (id)
            {
                case 1:
                    pl.tex2D = Content.Load<Texture2D>("tank_green");
                    break;
                case 2:
                    pl.tex2D = Content.Load<Texture2D>("tank_red");
                    break;
            }
            pl.pos = posi;
            pl.rotation = MathHelper.ToRadians(0);
            pl.speed =4.5f;
            pl.id = id;
            pl.name = name;
            pl.stats.health = 100;
            pl.stats.maxhealth = 100;
            // At 2.586 degrees per update, a full turn takes about 140 updates.
            pl.rotspeed = MathHelper.ToRadians(2.586f);
            // The box is centred on pos but is 10 pixels shorter than the texture, for example
            // (180,275,40,40) for a 40 by 50 texture at (200,300). KeyEvents replaces it with a
            // full-height box, but its first movement step still sizes its test boxes from this
            // one.
            pl.colisionBox = new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.tex2D.Bounds.Width, pl.tex2D.Bounds.Height-10);
            pl.stats.lives = maxLives;
            return pl;
        }
        /// <summary>
        /// When isDead is true, the spawn point nearest the current position is excluded, and pos
        /// becomes the remaining point farthest from the other player. The isDead parameter, not
        /// the isdead field, decides the exclusion. Nothing changes, not even isdead, unless there
        /// are more than two spawn points.
        /// </summary>
        public void Respawn(GameEnvironment ge, bool isDead)
        {
            if (ge.spawnpoints.Count > 2)
            {
                isdead = false;
                int f = int.MaxValue;
                // ToArray returns a new array, so the exclusion marker below is never written into
                // ge.spawnpoints.
                Vector2[] spp = ge.spawnpoints.ToArray();
                Vector2 sp = new Vector2();
                if (isDead)
                {
                    foreach (Vector2 v in spp)
                    {
                        // Euclidean distance. f keeps the best distance so far, truncated to int,
                        // and starts at int.MaxValue so the first point is always taken.
                        double d = Math.Sqrt(Math.Pow(this.pos.X - v.X,2) + Math.Pow(this.pos.Y - v.Y,2));
                        if (d<f)
                        {
                            f = (int)d;
                            sp = v;
                        }
                    }
                    // Marks the nearest point as (-1000,-1000) so the farthest-point search skips
                    // it. Example: at (100,100), with points (120,100), (500,500) and (900,100),
                    // the point (120,100) is marked.
                    spp[getIndex_ArrayVector(spp, sp)] = new Vector2(-1000);
                }
                // f restarts at 0 for each other player, so pos ends as the point farthest from
                // the last other player in ge.players; with two players that is the opponent.
                foreach (Player p in ge.players)
                {
                    if (p.id != this.id)
                    {
                        f = 0;
                        foreach (Vector2 v in spp)
                        {
                            if (v != new Vector2(-1000))
                            {
                                double d = Math.Sqrt(Math.Pow(p.pos.X - v.X, 2) + Math.Pow(p.pos.Y - v.Y, 2));
                                // Continuing the example, an opponent at (850,120) is about 516
                                // from (500,500) and about 54 from (900,100), so pos becomes
                                // (500,500).
                                if (d > f)
                                {
                                    f = (int)d;
                                    pos = v;
                                }
                            }
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Linear search that returns the index of the first element equal to vec, or vecs.Length
        /// when none matches. Respawn passes a point taken from the same array, so a match is found
        /// there.
        /// </summary>
        static int getIndex_ArrayVector(Vector2[] vecs, Vector2 vec)
        {
            int index = 0;
            while(index<vecs.Length)
            {
                if (vecs[index] == vec)
                    break;
                index++;
            }
            return index;
        }
        /// <summary>
        /// Reads the keyboard once and applies slot 1's controls (arrow keys, Right Ctrl to fire)
        /// or slot 2's (W, A, S, D, Left Ctrl to fire); any other id only gets the pickup test.
        /// Several keys can act in one update, so driving and turning combine, and holding both
        /// drive keys steps forward and then back.
        /// </summary>
        public static Player KeyEvents(Player pl, Game1 game1)
        {
            KeyboardState state = Keyboard.GetState();
            if (pl.id == 1)
            {
                if (state.IsKeyDown(Keys.RightControl))
                {
                    if (!pl.isdead)
                    {
                        pl.shoot = true;
                    }
                }
                // Forward step: at rotation 0, Y drops by speed, so the tank moves up; at 90
                // degrees cos is 0 and sin is 1, so X grows by 4.5 and the tank moves right.
                if (state.IsKeyDown(Keys.Up))
                {
                    float oldX = pl.pos.X, oldY = pl.pos.Y;
                    pl.pos.Y -= (float)(pl.speed * Math.Cos(pl.rotation));
                    pl.pos.X += (float)(pl.speed * Math.Sin(pl.rotation));
                    // Each axis is tested alone: the X test keeps the old Y and the Y test keeps
                    // the old X. A blocked step therefore loses only the axis that hits, and the
                    // tank slides along walls. Test boxes are offset by half the texture size but
                    // take their width and height from colisionBox.
                    foreach(Tile t in Game1.GetGameEnvironment().tiles)
                    {
                        if((BoxColision.GetColision(new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width / 2), (int)(oldY - pl.tex2D.Bounds.Height / 2),pl.colisionBox.Width,pl.colisionBox.Height),t.colisionBox).colision))
                        {
                            pl.pos.X = oldX;
                        }
                        if ((BoxColision.GetColision(new Rectangle((int)(oldX - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), t.colisionBox).colision))
                        {
                            pl.pos.Y = oldY;
                        }
                    }
                    // Live opponents block in the same way, using whatever box their own last
                    // update left in colisionBox.
                    foreach(Player p in Game1.GetGameEnvironment().players)
                    {
                        if(p.id != pl.id && !p.isdead)
                        {
                            if ((BoxColision.GetColision(new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width / 2), (int)(oldY - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), p.colisionBox).colision))
                            {
                                pl.pos.X = oldX;
                            }
                            if ((BoxColision.GetColision(new Rectangle((int)(oldX - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), p.colisionBox).colision))
                            {
                                pl.pos.Y = oldY;
                            }
                        }
                    }
                }
                // Backward step, the forward one negated, with the same blocking on each axis.
                if (state.IsKeyDown(Keys.Down))
                {
                    float oldX = pl.pos.X, oldY = pl.pos.Y;
                    pl.pos.Y += (float)(pl.speed * Math.Cos(pl.rotation));
                    pl.pos.X -= (float)(pl.speed * Math.Sin(pl.rotation));
                    foreach (Tile t in Game1.GetGameEnvironment().tiles)
                    {
                        if ((BoxColision.GetColision(new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width/2), (int)(oldY - pl.tex2D.Bounds.Height/2), pl.colisionBox.Width, pl.colisionBox.Height), t.colisionBox).colision))
                        {
                            pl.pos.X = oldX;
                        }
                        if ((BoxColision.GetColision(new Rectangle((int)(oldX - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), t.colisionBox).colision))
                        {
                            pl.pos.Y = oldY;
                        }
                    }
                    foreach(Player p in Game1.GetGameEnvironment().players)
                    {
                        if (p.id != pl.id && !p.isdead)
                        {
                            if ((BoxColision.GetColision(new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width / 2), (int)(oldY - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), p.colisionBox).colision))
                            {
                                pl.pos.X = oldX;
                            }
                            if ((BoxColision.GetColision(new Rectangle((int)(oldX - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), p.colisionBox).colision))
                            {
                                pl.pos.Y = oldY;
                            }
                        }
                    }
                }
                // A heading below 0 jumps to a full 360 degrees instead of wrapping by the
                // overshoot: one press from 0 gives -2.586 degrees, which becomes 360.
                if (state.IsKeyDown(Keys.Left))
                {
                    pl.rotation -= pl.rotspeed;
                    Console.WriteLine("Rotation :" + MathHelper.ToDegrees(pl.rotation));
                    if (pl.rotation < 0)
                    {
                        pl.rotation = MathHelper.ToRadians(360);
                    }
                }
                // Past 360 degrees the heading resets to 0, and the overshoot is dropped.
                if (state.IsKeyDown(Keys.Right))
                {
                    pl.rotation += pl.rotspeed;
                    Console.WriteLine("Rotation :" + MathHelper.ToDegrees(pl.rotation));
                    if (pl.rotation > MathHelper.ToRadians(360))
                    {
                        pl.rotation = 0;
                    }
                }

                // Rebuilds a full-texture box centred on the final pos, so the pickup test below
                // and the other players' blocking tests see this update's position.
                pl.colisionBox = new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.tex2D.Bounds.Width, pl.tex2D.Bounds.Height);
            }
            else
            {
                // Slot 2 repeats slot 1's logic with its own keys.
                if (pl.id == 2)
                {
                    if (state.IsKeyDown(Keys.LeftControl))
                    {
                        if (!pl.isdead)
                        {
                            pl.shoot = true;
                        }
                    }
                    if (state.IsKeyDown(Keys.W))
                    {
                        float oldX = pl.pos.X, oldY = pl.pos.Y;
                        pl.pos.Y -= (float)(pl.speed * Math.Cos(pl.rotation));
                        pl.pos.X += (float)(pl.speed * Math.Sin(pl.rotation));
                        foreach (Tile t in Game1.GetGameEnvironment().tiles)
                        {
                            if ((BoxColision.GetColision(new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width / 2), (int)(oldY - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), t.colisionBox).colision))
                            {
                                pl.pos.X = oldX;
                            }
                            if ((BoxColision.GetColision(new Rectangle((int)(oldX - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), t.colisionBox).colision))
                            {
                                pl.pos.Y = oldY;
                            }
                        }
                        foreach (Player p in Game1.GetGameEnvironment().players)
                        {
                            if (p.id != pl.id && !p.isdead)
                            {
                                if ((BoxColision.GetColision(new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width / 2), (int)(oldY - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), p.colisionBox).colision))
                                {
                                    pl.pos.X = oldX;
                                }
                                if ((BoxColision.GetColision(new Rectangle((int)(oldX - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), p.colisionBox).colision))
                                {
                                    pl.pos.Y = oldY;
                                }
                            }
                        }
                    }
                    if (state.IsKeyDown(Keys.S))
                    {
                        float oldX = pl.pos.X, oldY = pl.pos.Y;
                        pl.pos.Y += (float)(pl.speed * Math.Cos(pl.rotation));
                        pl.pos.X -= (float)(pl.speed * Math.Sin(pl.rotation));
                        foreach (Tile t in Game1.GetGameEnvironment().tiles)
                        {
                            if ((BoxColision.GetColision(new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width / 2), (int)(oldY - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), t.colisionBox).colision))
                            {
                                pl.pos.X = oldX;
                            }
                            if ((BoxColision.GetColision(new Rectangle((int)(oldX - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), t.colisionBox).colision))
                            {
                                pl.pos.Y = oldY;
                            }
                        }
                        foreach (Player p in Game1.GetGameEnvironment().players)
                        {
                            if (p.id != pl.id && !p.isdead)
                            {
                                if ((BoxColision.GetColision(new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width / 2), (int)(oldY - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), p.colisionBox).colision))
                                {
                                    pl.pos.X = oldX;
                                }
                                if ((BoxColision.GetColision(new Rectangle((int)(oldX - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.colisionBox.Width, pl.colisionBox.Height), p.colisionBox).colision))
                                {
                                    pl.pos.Y = oldY;
                                }
                            }
                        }
                    }
                    if (state.IsKeyDown(Keys.A))
                    {
                        pl.rotation -= pl.rotspeed;
                        Console.WriteLine("Rotation :" + MathHelper.ToDegrees(pl.rotation));
                        if (pl.rotation < 0)
                        {
                            pl.rotation = MathHelper.ToRadians(360);
                        }
                    }
                    if (state.IsKeyDown(Keys.D))
                    {
                        pl.rotation += pl.rotspeed;
                        Console.WriteLine("Rotation :" + MathHelper.ToDegrees(pl.rotation));
                        if (pl.rotation > MathHelper.ToRadians(360))
                        {
                            pl.rotation = 0;
                        }
                    }

                    pl.colisionBox = new Rectangle((int)(pl.pos.X - pl.tex2D.Bounds.Width / 2), (int)(pl.pos.Y - pl.tex2D.Bounds.Height / 2), pl.tex2D.Bounds.Width, pl.tex2D.Bounds.Height);
                }
            }
            // The pickup is tested against the box rebuilt above, so it reflects this update's
            // movement. Collecting a box parks it at (-100,-100), off screen, and enables timer1,
            // whose tick spawns the next box.
            if(BoxColision.GetColision(game1.box, pl.colisionBox).colision)
            {
                // A box_type with no case here leaves the box in place and timer1 unchanged.
                switch(game1.box_type)
                {
                    case Game1.Box_type.health:
                        // The health pickup adds 40, capped at maxhealth: 80 becomes 120 and is
                        // cut back to 100.
                        pl.stats.health += 40;
                        if (pl.stats.health > pl.stats.maxhealth)
                            pl.stats.health = pl.stats.maxhealth;
                        game1.box.X = -100;
                        game1.box.Y = -100;
                        game1.timer1.Enabled = true;
                        break;
                    case Game1.Box_type.fast_bullet:
                        // Taking the same bullet pickup again while it is active returns to normal
                        // bullets; taking the other kind replaces it.
                        if (pl.bulletType != Bullet.BulletType.fast)
                            pl.bulletType = Bullet.BulletType.fast;
                        else
                            pl.bulletType = Bullet.BulletType.normal;
                        game1.box.X = -100;
                        game1.box.Y = -100; 
                        game1.timer1.Enabled = true;
                        break;
                    case Game1.Box_type.strong_bullet:
                        if (pl.bulletType != Bullet.BulletType.strong)
                            pl.bulletType = Bullet.BulletType.strong;
                        else
                            pl.bulletType = Bullet.BulletType.normal;
                        game1.box.X = -100;
                        game1.box.Y = -100; 
                        game1.timer1.Enabled = true;
                        break;

                }
            }
            return pl;
        }

        /// <summary>
        /// Clamps pos so the tank's half-size stays inside the window client area; only pos
        /// changes, not colisionBox. In an 800 by 600 window with a 40 by 50 texture, X stays
        /// within 20 to 780 and Y within 25 to 475.
        /// </summary>
        public static Player Colision(Player pl, Game1 game1)
        {
            GameWindow w = game1.Window;
            // Keeps the sprite inside the window, with 100 pixels at the bottom reserved. The left
            // and right tests use texture width as the half-extent, the top and bottom height.
            if (pl.pos.X + pl.tex2D.Width * pl.scale / 2 > w.ClientBounds.Width)
            {
                pl.pos.X = w.ClientBounds.Width - pl.tex2D.Width * pl.scale / 2;
            }
            if (pl.pos.X < 0 + pl.tex2D.Width * pl.scale / 2)
            {
                pl.pos.X = 0 + pl.tex2D.Width * pl.scale / 2;
            }
            if (pl.pos.Y + pl.tex2D.Height * pl.scale / 2 > w.ClientBounds.Height - 100)
            {
                pl.pos.Y = w.ClientBounds.Height - pl.tex2D.Height * pl.scale / 2 - 100;
            }
            if (pl.pos.Y < 0 + pl.tex2D.Height * pl.scale / 2)
            {
                pl.pos.Y = 0 + pl.tex2D.Height * pl.scale / 2;
            }
            return pl;
        }
        /// <summary>
        /// Draws the sprite rotated about its texture centre, which puts that centre at pos and
        /// lines it up with the centred collision box. With debug on, colisionBox is outlined with
        /// four blue strips, each 2 pixels thick.
        /// </summary>
        public static void Draw(Player pl, SpriteBatch spriteBatch,bool debug,Game1 g)
        {
            spriteBatch.Draw(pl.tex2D, pl.pos, null, Color.White, pl.rotation, new Vector2(pl.tex2D.Width / 2, pl.tex2D.Height / 2), pl.scale, SpriteEffects.None, 0);
            if (debug)
            {
                // The right and bottom strips start at Right and Bottom, one past the box's last
                // pixel, so they sit just outside the box, while the left and top strips sit
                // inside it.
                int border = 2;
                // The game's one 1x1 white texture, stretched into the outline.
                Texture2D t = g.pixel;
                // LEFT
                spriteBatch.Draw(t, new Rectangle(pl.colisionBox.Left,
                                                    pl.colisionBox.Top,
                                                    border,
                                                    pl.colisionBox.Height), Color.Blue);
                // RIGHT
                spriteBatch.Draw(t, new Rectangle(pl.colisionBox.Right,
                                                    pl.colisionBox.Top,
                                                    border,
                                                    pl.colisionBox.Height), Color.Blue);
                // TOP
                spriteBatch.Draw(t, new Rectangle(pl.colisionBox.Left,
                                                    pl.colisionBox.Top,
                                                    pl.colisionBox.Width,
                                                    border), Color.Blue);
                // BOTTOM
                spriteBatch.Draw(t, new Rectangle(pl.colisionBox.Left,
                                                    pl.colisionBox.Bottom,
                                                    pl.colisionBox.Width,
                                                    border), Color.Blue);
                }
            }
    }

}
