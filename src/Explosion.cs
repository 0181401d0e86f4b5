/*
 * Plays a 128x128 sprite-sheet animation at a fixed point. Update advances one column each time
 * more than 20 ms of game time has built up, and it hides the explosion when the frame count
 * reaches 17. Draw shows the current column centred on pos while the explosion is visible.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsGame1
{
    public class Explosion
    {
        public Texture2D tex;
        public Vector2 pos;

        /// <summary>
        /// Milliseconds built up since the last frame change, compared against interval.
        /// </summary>
        public float timer;
        public float interval;

        public Vector2 origin;
        public int currentFrame;
        public int spriteWidth;
        public int spriteHeight;

        public Rectangle sourceRect;

        public bool isVisible;

        public Explosion(Texture2D newTex, Vector2 newPos)
        {
            tex = newTex;
            pos = newPos;
            timer = 0f;
            interval = 20f;
            // Starting at 1 means the first column shown begins at x = 128.
            currentFrame = 1;
            spriteWidth = 128;
            spriteHeight = 128;
            isVisible = true;
        }

        public void Load(ContentManager contentManager)
        {
        }

        public void Update(GameTime gameTime)
        {
            timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (timer > interval)
            {
                currentFrame++;
                timer = 0f;
            }
            // Columns 1 to 16 are shown. After that the counter keeps advancing, but Draw shows
            // nothing.
            if(currentFrame == 17)
            {
                isVisible = false;
                currentFrame = 0;
            }

            // Frame 3, for example, takes the source rectangle (384, 0, 128, 128).
            sourceRect = new Rectangle(currentFrame * spriteWidth, 0, spriteWidth, spriteHeight);

            origin = new Vector2(sourceRect.Width / 2, sourceRect.Height / 2);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (isVisible)
            {
                spriteBatch.Draw(tex, pos, sourceRect, Color.White, 0f, origin, 1f, SpriteEffects.None, 0);
            }
        }

    }
}
