/*
 * A clickable menu button. Load fills its textures, font, area, label and action string. mouseOver
 * is fed each mouse state, updates the hover and clicked flags and runs the action once per press.
 * All buttons share one latch, Game1.ge.keyReload.LeftMouse, for this. Draw picks the texture and
 * text colour from the two flags, and the action handlers switch Game1.gameState and show or hide
 * UI.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame1
{
    public class MenuButton
    {
        public bool visible = true;
        public bool hover = false;
        public bool clicked = false;
        public bool enabled = true;
        public Texture2D textureActive;
        public Texture2D textureHover;
        public Texture2D textureDisabled;
        public Rectangle area;
        public SpriteFont font;
        /// <summary>
        /// Only "play", "help" and "mapmaker" are routed in mouseOver; any other string does
        /// nothing when clicked.
        /// </summary>
        public string action;
        public string text;

        public static MenuButton Load(
            MenuButton mb,
            Rectangle rect,
            string text,
            string action,
            Microsoft.Xna.Framework.Content.ContentManager Content
        )
        {
            mb.textureActive = Content.Load<Texture2D>("Button/yellow_button_active");
            mb.textureHover = Content.Load<Texture2D>("Button/yellow_button_hover");
            mb.textureDisabled = Content.Load<Texture2D>("Button/yellow_button_disabled");
            mb.area = rect;
            mb.text = text;
            mb.font = Content.Load<SpriteFont>("Fonts/SpriteFont1");
            mb.action = action;
            return mb;
        }

        public static void Draw(MenuButton mb, SpriteBatch spriteBatch)
        {
            if (mb.visible)
            {
                // The label is centred in area by its measured width and height.
                float x = mb.font.MeasureString(mb.text).X,
                y = mb.font.MeasureString(mb.text).Y;

                // mouseOver never sets both flags, so these three branches cover every state it
                // produces.
                if (!mb.hover && !mb.clicked)
                {
                    spriteBatch.Draw(mb.textureActive, mb.area, Color.White);
                    spriteBatch.DrawString(mb.font, mb.text, new Vector2(mb.area.X + (mb.area.Width / 2 - x / 2), mb.area.Center.Y - y / 2), Color.Black);
                }
                else if (mb.hover && !mb.clicked)
                {
                    spriteBatch.Draw(mb.textureHover, mb.area, Color.White);
                    spriteBatch.DrawString(mb.font, mb.text, new Vector2(mb.area.X + (mb.area.Width / 2 - x / 2), mb.area.Center.Y - y / 2), new Color(50, 50, 50));
                }
                else if (!mb.hover && mb.clicked)
                {
                    spriteBatch.Draw(mb.textureDisabled, mb.area, Color.White);
                    spriteBatch.DrawString(mb.font, mb.text, new Vector2(mb.area.X + (mb.area.Width / 2 - x / 2), mb.area.Center.Y - y / 2), Color.Black);
                }
            }
        }

        public static MenuButton mouseOver(MenuButton mb, MouseState mouse, Game1 g)
        {
            if (mb.visible)
            {
                if (mb.area.Contains(mouse.X, mouse.Y))
                {
                    // ButtonState is compared by its enum name. Setting the shared latch to 1
                    // keeps a held press from firing again. Only a release inside a visible button
                    // resets the latch to 0.
                    if (mouse.LeftButton.ToString() == "Pressed" && Game1.ge.keyReload.LeftMouse == 0)
                    {
                        Game1.ge.keyReload.LeftMouse = 1;
                        mb.hover = false;
                        mb.clicked = true;

                        switch (mb.action)
                        {
                            case "play":
                                MenuButton.ButtonEvent_Play(g);
                                break;
                            case "help":
                                MenuButton.ButtonEvent_Help();
                                break;
                            case "mapmaker":
                                MenuButton.ButtonEvent_MapMaker(g);
                                break;
                        }

                    }
                    else if (mouse.LeftButton.ToString() == "Released")
                    {
                        Game1.ge.keyReload.LeftMouse = 0;
                        mb.hover = true;
                        mb.clicked = false;
                    }
                }
                else
                {
                    // Outside the area both flags clear, so the button draws with its active
                    // texture.
                    mb.hover = false;
                    mb.clicked = false;
                }
            }

            return mb;
        }


        /// <summary>
        /// Shows the new-game form without blocking and moves the game into the paused play-menu
        /// state.
        /// </summary>
        public static void ButtonEvent_Play(Game1 game)
        {
            FormNewGame fng = new FormNewGame(game);
            fng.Show();
            Game1.gameState = Game1.GameState.menu_play_paused;
        }

        /// <summary>
        /// Hides every button in ge.menubuttons before switching to the help state.
        /// </summary>
        public static void ButtonEvent_Help()
        {
            for (int i = 0; i < Game1.ge.menubuttons.Count; i++)
            {
                Game1.ge.menubuttons[i].visible = false;
            }

            Game1.gameState = Game1.GameState.menu_help;
        }

        public static void ButtonEvent_MapMaker(Game1 game)
        {
            Game1.gameState = Game1.GameState.mapmaker;

            // A closed modeless Form is disposed, so a fresh map-maker form is created after the
            // old one has been closed.
            if (game.fmm.IsDisposed)
                game.fmm = new FormMapMaker(game);

            game.fmm.Show();
        }

    }

}
