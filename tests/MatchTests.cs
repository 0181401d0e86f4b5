/*
 * Plays matches on the shared TestGame through its real Update and Draw calls, with keys pressed
 * on the X server by TestGame.Hold, and checks the new-game window, driving and blocking, shell
 * damage, broken cobblestone, death and respawn, power-up boxes, the end of a match and the help
 * screen. All tests share one game and the static Game1 state, so each first sets what it depends
 * on: the game state or a fresh match from StartMatch, and tank positions from Place, which also
 * turns the tanks to rotation 0.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace WindowsGame1.Tests
{
    public class MatchTests
    {
        /// <summary>
        /// Read through Game1.ge on each access, so they give the tanks of the current match, not
        /// ones read before StartMatch ran again.
        /// </summary>
        static Player P1 { get { return Game1.ge.players[0]; } }
        static Player P2 { get { return Game1.ge.players[1]; } }

        [Fact]
        public void NewGameWindow_StartsTheMatch_OrReturnsToTheMenuWhenClosed()
        {
            TestGame game = TestGame.Shared;
            // Set to menu first, since earlier tests leave Game1.gameState wherever their match
            // ended.
            Game1.gameState = Game1.GameState.menu;
            // Play opens a FormNewGame and waits in menu_play_paused; accepting the window starts
            // the match, closing it returns to the menu. Last takes the window just opened, in
            // case older ones are still listed.
            MenuButton.ButtonEvent_Play(game);
            Assert.Equal(Game1.GameState.menu_play_paused, Game1.gameState);
            ((Button)Application.OpenForms.OfType<FormNewGame>().Last().AcceptButton).PerformClick();

            Assert.Equal(Game1.GameState.play, Game1.gameState);
            Assert.NotEmpty(Game1.ge.tiles);
            Assert.Equal(new[] { "Player 1", "Player 2" }, Game1.ge.players.Select(p => p.name));
            foreach (Player p in Game1.ge.players)
            {
                Assert.Contains(p.pos, Game1.ge.spawnpoints);
                Assert.Equal(100, p.stats.health);
                Assert.Equal(3, p.stats.lives);
            }

            // Closing the window instead of accepting it returns to the menu even with a match
            // already under way.
            MenuButton.ButtonEvent_Play(game);
            Application.OpenForms.OfType<FormNewGame>().Last().Close();
            Assert.Equal(Game1.GameState.menu, Game1.gameState);
        }

        [Fact]
        public void Tanks_DriveWithTheirOwnKeys_AndStopAtTilesAndTheHudStrip()
        {
            TestGame game = TestGame.StartMatch();
            TestGame.Place(P1, 416, 300);
            TestGame.Place(P2, 100, 500);
            // With rotation 0, Up moves P1 toward smaller Y, 45 px from 300 over the held updates,
            // while P2, which answers only to w, stays put.
            game.Hold("Up", 10);
            Assert.Equal(255, P1.pos.Y, 1);
            Assert.Equal(new Vector2(100, 500), P2.pos);
            game.Hold("w", 10);
            Assert.Equal(455, P2.pos.Y, 1);

            // The bedrock at (288, 416) ends at y = 448, where the tank's top edge stops.
            TestGame.Place(P1, 288, 530);
            // At the pace seen above, 20 updates would carry P1 about 90 px up to near y = 440;
            // the block holds it near 480, and the range allows for where the last step lands.
            game.Hold("Up", 20);
            Assert.InRange(P1.pos.Y, 478, 483);

            TestGame.Place(P1, 416, 550);
            // Ten updates down would cover about 45 px, yet the tank stops at exactly 570, where
            // the HUD strip blocks it.
            game.Hold("Down", 10);
            Assert.Equal(570, P1.pos.Y);

            game.Hold("105", 1); // Right Control's keycode: keydown Control_R holds both Controls here
            Assert.True(P1.shoot);
            Assert.False(P2.shoot);
        }

        [Fact]
        public void Shells_HurtTheOtherTank_AndBreakCobblestoneAfterFiveHits()
        {
            TestGame game = TestGame.StartMatch();
            TestGame.Place(P1, 416, 500);
            TestGame.Place(P2, 416, 200);
            // shoot is set directly, not by key; the shell covers the 300 px gap within 60
            // updates, takes 5 health and is then gone from the bullet list.
            P1.shoot = true;
            game.Step(60);
            Assert.Equal(95, P2.stats.health);
            Assert.Empty(Game1.ge.bullets);

            // At 95 health, healthrect2 is 190 px wide: two pixels per point.
            HUD hud = HUD.Load(new HUD(), Game1.ge, game, game.Content);
            HUD.Draw(hud, Game1.ge, game, new SpriteBatch(game.GraphicsDevice));
            Assert.Equal(190, hud.healthrect2.Width);

            // The cobblestone at (352, 288) takes one point a shell.
            TestGame.Place(P1, 352, 500);
            // Presence is checked before each shot, so the tile survives four hits and is gone
            // only after the fifth.
            for (int i = 0; i < 5; i++)
            {
                Assert.Contains(Game1.ge.tiles, t => t.pos == new Vector2(352, 288));
                P1.shoot = true;
                game.Step(40);
            }
            Assert.DoesNotContain(Game1.ge.tiles, t => t.pos == new Vector2(352, 288));

            // A ricochet shell travels at the normal speed.
            P1.bulletType = Bullet.BulletType.ricochet;
            // Single also shows that the five earlier shells are gone.
            P1.shoot = true;
            game.Step(3);
            Assert.Equal(484, Game1.ge.bullets.Single().pos.Y, 1);
        }

        [Fact]
        public void DestroyedTank_Explodes_LosesALife_AndComesBackFarthestFromItsOpponent()
        {
            TestGame game = TestGame.StartMatch();
            TestGame.Place(P1, 416, 500);
            TestGame.Place(P2, 416, 200);
            P2.stats.health = 5;
            P1.shoot = true;
            // Stepping one update at a time stops on the update of the kill, so the explosion is
            // counted there; 5 health is one shell's damage.
            for (int i = 0; i < 60 && !P2.isdead; i++)
                game.Step(1);
            Assert.True(P2.isdead);
            Assert.Equal(2, P2.stats.lives);
            Assert.Single(game.explosions);
            game.Frame();

            // No Update runs in this wait: the loop only pumps the Windows Forms message queue and
            // sleeps, giving the respawn up to five seconds.
            Stopwatch wait = Stopwatch.StartNew();
            while (P2.isdead && wait.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.False(P2.isdead);
            Assert.Equal(100, P2.stats.health);
            // (512, 300) is nearest to where it died; of the rest (924, 100) is farthest from P1.
            Assert.Equal(new Vector2(924, 100), P2.pos);
        }

        [Fact]
        public void PowerUpBox_AppearsOnAFreeSpot_AndIsTakenByATankOrAShell()
        {
            TestGame game = TestGame.StartMatch();
            TestGame.Place(P1, 416, 500);
            TestGame.Place(P2, 100, 500);
            // SpawnBox moves the box from its off-field X of -100 to a spot that overlaps no tile
            // and stops timer1 while the box is out.
            game.SpawnBox();
            Assert.NotEqual(-100, game.box.X);
            Assert.DoesNotContain(Game1.ge.tiles, t => BoxColision.GetColision(game.box, t.colisionBox).colision);
            Assert.False(game.timer1.Enabled);

            P1.stats.health = 80;
            game.box_type = Game1.Box_type.health;
            // The box's centre, (416, 500), is P1's position; one update lets P1 take it, lifting
            // health from 80 to 100, sending the box back to X = -100 and starting timer1 again.
            game.box = new Rectangle(400, 484, 32, 32);
            game.Step(1);
            Assert.Equal(100, P1.stats.health);
            Assert.Equal(-100, game.box.X);
            Assert.True(game.timer1.Enabled);

            game.box_type = Game1.Box_type.fast_bullet;
            game.box = new Rectangle(400, 484, 32, 32);
            game.Step(1);
            Assert.Equal(Bullet.BulletType.fast, P1.bulletType);

            // This box spans x 400 to 432 at y 200, in line with P1's shell fired from x = 416, so
            // the shell takes it and neither is left.
            game.box = new Rectangle(400, 200, 32, 32);
            P1.shoot = true;
            game.Step(40);
            Assert.Equal(-100, game.box.X);
            Assert.Empty(Game1.ge.bullets);
        }

        [Fact]
        public void LastLifeLost_ShowsTheWinScreen_ThenTheMenu_AndANewMatchStarts()
        {
            TestGame game = TestGame.StartMatch();
            // With P2's lives already at zero the match ends without a shot: within 200 updates
            // the win screen is up, and within 500 more the menu replaces it.
            P2.stats.lives = 0;
            game.Step(200);
            Assert.Equal(Game1.GameState.play_end, Game1.gameState);
            game.Step(500);
            Assert.Equal(Game1.GameState.menu, Game1.gameState);

            TestGame.StartMatch();
            Assert.Equal(Game1.GameState.play, Game1.gameState);
            Assert.Equal(3, P2.stats.lives);
        }

        [Fact]
        public void HelpScreen_EscReturnsToTheMenu_AndEscOnTheMenuExits()
        {
            TestGame game = TestGame.Shared;
            Game1.gameState = Game1.GameState.menu;
            MenuButton.ButtonEvent_Help();
            Assert.Equal(Game1.GameState.menu_help, Game1.gameState);
            Assert.All(Game1.ge.menubuttons, b => Assert.False(b.visible));
            game.Hold("Escape", 1);
            Assert.Equal(Game1.GameState.menu, Game1.gameState);
            Assert.All(Game1.ge.menubuttons, b => Assert.True(b.visible));

            // A second game takes this Escape because on the menu it exits and disposes the
            // window, and later tests still need the shared one; Game1.gameState is static and
            // still menu here.
            using (TestGame other = new TestGame())
            {
                Form window = (Form)Control.FromHandle(other.Window.Handle);
                other.Hold("Escape", 1);
                Assert.True(window.IsDisposed);
            }
        }
    }
}
