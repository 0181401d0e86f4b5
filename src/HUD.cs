/*
 * Draws a two-player status panel along the bottom of the window. Load fetches the fonts and
 * textures and places the panel and two health bars relative to the window's client size. Draw,
 * called each frame within an open SpriteBatch, resizes the bars from each player's health and
 * then draws the panel, bars, names, lives and an icon. Load must run before Draw, which reads the
 * fields Load sets.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using WindowsGame1;

namespace WindowsGame1
{
    public class HUD
    {
        const int HUDwidth = 800;
        const int HUDheight = 100;

        /// <summary>
        /// Size of a bar at full health; Draw scales only the width from this.
        /// </summary>
        const int HPwidth = 200;
        const int HPheight = 20;

        public Texture2D hudtex;
        public Texture2D healthtex;

        public SpriteFont font;
        public SpriteFont smallFont;

        public Rectangle hudrect;
        public Rectangle healthrect;
        public Rectangle healthrect2;

        /// <summary>
        /// Centres the 800-pixel panel horizontally and pins it to the bottom edge, with the bars
        /// offset inside it. For a 1024x720 window the panel is at (112, 620), the first bar at
        /// (238, 648) and the second at (677, 649). Returns the same instance it was given.
        /// </summary>
        public static HUD Load(HUD hud, GameEnvironment ge, Game1 game, ContentManager Content)
        {
            hud.font = Content.Load<SpriteFont>("Fonts/MCfont");
            hud.smallFont = Content.Load<SpriteFont>("Fonts/MCfont_20");

            hud.hudtex = Content.Load<Texture2D>("HUD/HudTexture");
            hud.healthtex = Content.Load<Texture2D>("HUD/HealthBar");

            hud.hudrect = new Rectangle((game.Window.ClientBounds.Width - (HUDwidth)) / 2, game.Window.ClientBounds.Height - HUDheight, HUDwidth, HUDheight);
            hud.healthrect = new Rectangle((game.Window.ClientBounds.Width - (HUDwidth)) / 2 + 126, game.Window.ClientBounds.Height - HUDheight + 28, HPwidth, HPheight);
            hud.healthrect2 = new Rectangle((game.Window.ClientBounds.Width - (HUDwidth)) / 2 + 565, game.Window.ClientBounds.Height - HUDheight + 29, HPwidth, HPheight);

            return hud;
        }

        public static void Draw(HUD hud, GameEnvironment ge, Game1 game, SpriteBatch spriteBatch)
        {
            // Each bar's full width of HPwidth is scaled by the health fraction, so the bar shrinks
            // from the right. This overwrites the width set in Load on every frame.
            hud.healthrect.Width = (int)(HPwidth * (ge.players[0].stats.health / ge.players[0].stats.maxhealth));
            hud.healthrect2.Width = (int)(HPwidth * (ge.players[1].stats.health / ge.players[1].stats.maxhealth));

            spriteBatch.Draw(hud.hudtex, hud.hudrect, Color.White);
            spriteBatch.Draw(hud.healthtex, hud.healthrect, Color.White);
            spriteBatch.Draw(hud.healthtex, hud.healthrect2, Color.White);

            // Names, lives x positions and the icon use fixed pixel coordinates, so unlike the
            // panel they do not move when the window size changes.
            spriteBatch.DrawString(hud.smallFont, ge.players[0].name, new Vector2(220, 603), Color.DarkGreen, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
            spriteBatch.DrawString(hud.smallFont, ge.players[1].name, new Vector2(660, 603), Color.DarkRed, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
            spriteBatch.DrawString(hud.font, ge.players[0].stats.lives.ToString(), new Vector2(579 - 260, game.Window.ClientBounds.Height - 49), Color.DarkGreen);
            spriteBatch.DrawString(hud.font, ge.players[1].stats.lives.ToString(), new Vector2(579 + 180, game.Window.ClientBounds.Height - 49), Color.DarkGreen);
            spriteBatch.Draw(ge.textures.upjs, new Vector2(473, 613), Color.White);
        }
    }
}
