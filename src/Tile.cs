/*
 * A square map block with a type, a centre position and a collision box. The constructor stores
 * the position and type. Load then loads the texture for that type, scales it to 64 pixels and
 * places the box around pos, and Draw renders the tile centred on the same point. Bullets read
 * colisionBox, type and health.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace WindowsGame1
{
    public class Tile
    {
        /// <summary>
        /// Load handles only SmoothStone, Bedrock, CobbleStone and Air, so for the other types
        /// tex2D stays null.
        /// </summary>
        public enum TileTypes : int
        {
            SmoothStone,
            CobbleStone,
            Dirt,
            Grass,
            Steel,
            Bedrock,
            Air,
            Spawnpoint
        }

        public Texture2D tex2D;
        public float scale = 1f;
        public bool solid = true;
        public Vector2 pos;
        public Rectangle colisionBox;
        public float rotation;
        public bool onGrid = true;
        /// <summary>
        /// Bullets lower this only on CobbleStone tiles, by one per frame of overlap.
        /// </summary>
        public int health = 5;
        public TileTypes type;

        /// <summary>
        /// Leaves pos at (0,0) and type at its default, SmoothStone.
        /// </summary>
        public Tile()
        {
        }

        public Tile(Vector2 pos, TileTypes type, bool onGrid)
        {
            this.pos = pos;
            this.onGrid = onGrid;
            this.type = type;

            this.rotation = MathHelper.ToRadians(0);
        }

        public static Tile Load(Tile tl, ContentManager Content)
        {
            switch (tl.type)
            {
                case TileTypes.SmoothStone:
                    tl.tex2D = Content.Load<Texture2D>("Tiles/SmoothStone");
                    // A square texture is scaled to 64 pixels. A 32-pixel texture gives 1 / (32 /
                    // 64) = 2, while a non-square texture keeps scale 1.
                    if (tl.tex2D.Bounds.Height == tl.tex2D.Bounds.Width)
                        tl.scale = 1f / (tl.tex2D.Bounds.Width / 64f);

                    // pos is the tile's centre, so the box starts half the scaled size back from
                    // it. A 64-pixel tile at (128,64) gets the box (96, 32, 64, 64).
                    tl.colisionBox = new Rectangle((int)(tl.pos.X - (tl.tex2D.Width * tl.scale / 2)), (int)(tl.pos.Y - (tl.tex2D.Height * tl.scale / 2)),
                    (int)(tl.tex2D.Bounds.Width * tl.scale), (int)(tl.tex2D.Bounds.Height * tl.scale));
                    break;
                case TileTypes.Bedrock:
                    tl.tex2D = Content.Load<Texture2D>("Tiles/Bedrock");
                    if (tl.tex2D.Bounds.Height == tl.tex2D.Bounds.Width)
                        tl.scale = 1f / (tl.tex2D.Bounds.Width / 64f);

                    tl.colisionBox = new Rectangle((int)(tl.pos.X - (tl.tex2D.Width * tl.scale / 2)), (int)(tl.pos.Y - (tl.tex2D.Height * tl.scale / 2)),
                    (int)(tl.tex2D.Bounds.Width * tl.scale), (int)(tl.tex2D.Bounds.Height * tl.scale));
                    break;
                case TileTypes.CobbleStone:
                    tl.tex2D = Content.Load<Texture2D>("Tiles/CobbleStone");
                    if (tl.tex2D.Bounds.Height == tl.tex2D.Bounds.Width)
                        tl.scale = 1f / (tl.tex2D.Bounds.Width / 64f);

                    tl.colisionBox = new Rectangle((int)(tl.pos.X - (tl.tex2D.Width * tl.scale / 2)), (int)(tl.pos.Y - (tl.tex2D.Height * tl.scale / 2)),
                    (int)(tl.tex2D.Bounds.Width * tl.scale), (int)(tl.tex2D.Bounds.Height * tl.scale));
                    break;
                case TileTypes.Air:
                    tl.tex2D = Content.Load<Texture2D>("Tiles/Air");
                    if (tl.tex2D.Bounds.Height == tl.tex2D.Bounds.Width)
                        tl.scale = 1f / (tl.tex2D.Bounds.Width / 64f);

                    tl.colisionBox = new Rectangle((int)(tl.pos.X - (tl.tex2D.Width * tl.scale / 2)), (int)(tl.pos.Y - (tl.tex2D.Height * tl.scale / 2)),
                    (int)(tl.tex2D.Bounds.Width * tl.scale), (int)(tl.tex2D.Bounds.Height * tl.scale));
                    break;
            }

            return tl;
        }

        public static void Draw(Tile tl, SpriteBatch spriteBatch)
        {
            // The origin is the texture's centre in unscaled pixels, which keeps the drawn tile
            // aligned with the box Load placed around pos.
            spriteBatch.Draw(tl.tex2D, tl.pos, null, Color.White, tl.rotation,
                new Vector2(tl.tex2D.Width / 2, tl.tex2D.Height / 2), tl.scale, SpriteEffects.None, 0);
        }
    }
}
