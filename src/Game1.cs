/*
 * Runs a two-player tank game on XNA: a main menu, a help screen, a match on a tile map loaded
 * from a text file, an end screen that names the winner, and a mouse-driven map editor. All shared
 * state (players, tiles, spawn points, shells, textures, key latches, console, soundtrack) lives
 * in the static GameEnvironment `ge`, which other classes reach through GetGameEnvironment. Update
 * and Draw each branch on the static `gameState`, and only Update changes that state, except for
 * the StartNewGame and StartMapMaker methods. A match must be set up by StartNewGame, which loads
 * content, enters the play state and starts the pickup-box timer. Keys and mouse buttons are
 * debounced by latches in `ge.keyReload` that are set on press and cleared on release.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace WindowsGame1
{
    /// <summary>
    /// Game host that owns the frame loop and switches between menu, help, match, end screen and
    /// map editor by the value of `gameState`.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Static, so every class that calls GetGameEnvironment sees the same lists and textures as
        /// this game.
        /// </summary>
        public static GameEnvironment ge = new GameEnvironment();
        /// <summary>
        /// menu_play_paused has a Draw branch, but Update handles no input for it.
        /// </summary>
        public enum GameState { play, play_end, menu, menu_play_paused, menu_help, mapmaker }
        /// <summary>
        /// Static and read by Update and Draw each frame; the game starts in the main menu.
        /// </summary>
        public static GameState gameState = GameState.menu;
        /// <summary>
        /// Kind of the current pickup box, chosen at random in SpawnBox and used by Draw to pick
        /// the box texture.
        /// </summary>
        public Box_type box_type;
        /// <summary>
        /// A Windows Forms timer whose Tick spawns a pickup box; it is enabled when a match starts
        /// and stopped by SpawnBox and when a match ends.
        /// </summary>
        public System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();
        HUD hud = new HUD();
        /// <summary>
        /// The pickup box; X = -100 is the marker for "no box on the field", which Draw checks
        /// before drawing it.
        /// </summary>
        public Rectangle box = new Rectangle(-100, -100, 32, 32);
        /// <summary>
        /// When true, input is read even with the window unfocused, left clicks print the cursor
        /// position, F6 moves player 1 to the cursor, and spawn zones are outlined.
        /// </summary>
        public bool debug = false;
        /// <summary>
        /// Frame counter shared by two waits: 200 counts after a player runs out of lives before
        /// the end screen, then 500 frames on the end screen before the menu.
        /// </summary>
        int End_delay = 0;
        /// <summary>
        /// Live explosion effects; ManageExplosions updates them and drops those that are no longer
        /// visible.
        /// </summary>
        public List<Explosion> explosions;
        /// <summary>
        /// Editor state (tiles, spawn points, spawn texture) that the mapmaker branches of Update
        /// and Draw read and change.
        /// </summary>
        public MapMaker mapMaker;
        /// <summary>
        /// Tool window for the editor; its `tileSelected` decides what a left click places, and it
        /// is recreated if closed.
        /// </summary>
        public FormMapMaker fmm;
        /// <summary>
        /// A 1x1 white texture that the debug view stretches into outlines.
        /// </summary>
        public Texture2D pixel;

        /// <summary>
        /// The three kinds of pickup box, which only change the texture drawn here.
        /// </summary>
        public enum Box_type
        {
            health,
            fast_bullet,
            strong_bullet
        }
        /// <summary>
        /// Sets up the graphics manager and the box timer; the first box comes 20.5 to 45 seconds
        /// after the timer is first enabled, since Next(500, 25000) adds 500 to 24999 ms to 20000.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            timer1.Tick += timer1_Tick;
            timer1.Interval = 20000 + new Random().Next(500, 25000);
            explosions = new List<Explosion>();
        }
        /// <summary>
        /// Gives other classes the shared static environment.
        /// </summary>
        public static GameEnvironment GetGameEnvironment()
        {
            return ge;
        }
        /// <summary>
        /// Adds the tiles and spawn points of "Maps\&lt;mapName&gt;.txt" to `ge`; it does not clear
        /// them, so LoadContent_Play clears the lists first. Each tile is passed through Tile.Load
        /// with this game's ContentManager before it is stored.
        /// </summary>
        void LoadTiles(string mapName)
        {
            MapInfo mapInfo = MapReader.ReadMap("Maps\\" + mapName + ".txt");

            foreach (Tile t in mapInfo.Tiles)
            {
                ge.tiles.Add(Tile.Load(t, Content));
            }
            foreach (Vector2 v in mapInfo.SpawnPoints)
            {
                ge.spawnpoints.Add(v);
            }
        }
        /// <summary>
        /// Starts a match: content and players are set up first, so the play branch of Update finds
        /// two players in `ge.players` when it reads index 0 and 1.
        /// </summary>
        public void StartNewGame(String playerName1, String playerName2, String mapName, int maxLives)
        {
            // Must run before the state change; Update in play state reads ge.players[0] and [1]
            // at once.
            LoadContent_Play(playerName1, playerName2, mapName, maxLives);
            gameState = GameState.play;
            // Enables the box timer; SpawnBox stops it again on each tick.
            timer1.Enabled = true;
        }
        /// <summary>
        /// Returns to the main menu; match data stays in `ge` until the next LoadContent_Play
        /// clears it.
        /// </summary>
        public void StartNewGame()
        {
            gameState = GameState.menu;
        }
        /// <summary>
        /// Only switches to the editor state; the editor form and editing are handled in Update and
        /// Draw.
        /// </summary>
        public void StartMapMaker(String mapName)
        {
            gameState = GameState.mapmaker;
        }
        /// <summary>
        /// Leaves the editor for the main menu.
        /// </summary>
        public void StartMapMaker()
        {
            gameState = GameState.menu;
        }
        /// <summary>
        /// Prints the current playback position of the media player to the debug console.
        /// </summary>
        public void ShowSongPosition()
        {
            ge.console.Print(MediaPlayer.PlayPosition.ToString());
        }
        /// <summary>
        /// The console form is made before base.Initialize, so it exists before LoadContent or
        /// Update can use it.
        /// </summary>
        protected override void Initialize()
        {
            IsMouseVisible = true;
            ge.console = new ConsoleLib.FormConsole(this);
            Content.RootDirectory = "Content";
            // The 1024x700 back buffer sizes also bound where SpawnBox may place a box.
            graphics.PreferredBackBufferHeight = 700;
            graphics.PreferredBackBufferWidth = 1024;
            graphics.ApplyChanges();
            // Starts the soundtrack at volume 0.1 and keeps the state SongManager returns.
            ge.soundTrack = SongManager.PlaySoundtrack(ge.soundTrack, 0.1F, Content);
            base.Initialize();
        }
        /// <summary>
        /// Loads what the menus and editor need; match textures are loaded later by
        /// LoadContent_Play.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // A 1x1 white texture; stretched and tinted, it draws the debug outlines in Draw.
            pixel = new Texture2D(GraphicsDevice, 1, 1);
            pixel.SetData(new[] { Color.White });
            mapMaker = new MapMaker(Content, this);
            fmm = new FormMapMaker(this);
            // Buttons are placed from the window centre: x = width/2 - 180, and y = height/2 + 33,
            // + 70 and + 107, so each 35 px button sits 37 px below the last. In a 1024x700 window
            // that gives x = 332 and y = 383, 420, 457.
            ge.menubuttons.Add(MenuButton.Load(new MenuButton(), new Rectangle(Window.ClientBounds.Width / 2 - 180, Window.ClientBounds.Height / 2 - 17 + 50, 400, 35), "Start game", "play", Content));
            ge.menubuttons.Add(MenuButton.Load(new MenuButton(), new Rectangle(Window.ClientBounds.Width / 2 - 180, Window.ClientBounds.Height / 2 + 20 + 50, 400, 35), "Map maker", "mapmaker", Content));
            ge.menubuttons.Add(MenuButton.Load(new MenuButton(), new Rectangle(Window.ClientBounds.Width / 2 - 180, Window.ClientBounds.Height / 2 + 57 + 50, 400, 35), "Help", "help", Content));
            ge.textures.menu1_frame = Content.Load<Texture2D>("GUI_other/menu1_frame");
            ge.textures.logo = Content.Load<Texture2D>("GUI_other/logo");
            ge.textures.background_dirt = Content.Load<Texture2D>("background_dirt");
            ge.textures.holoGray = Content.Load<Texture2D>("holoGray");
            ge.textures.upjs = Content.Load<Texture2D>("upjs");
            ge.textures.upjs_big = Content.Load<Texture2D>("upjs_big");
        }
        /// <summary>
        /// Resets match state and loads match content; LoadTiles and the respawn loop rely on the
        /// lists being cleared here first.
        /// </summary>
        public void LoadContent_Play(String playerName1, String playerName2, String mapName, int maxLives)
        {
            // Players, tiles, spawn points, shells, explosions and the box are cleared so a new match
            // starts empty and starts nothing from the previous one.
            box = new Rectangle(-100, -100, 32, 32);
            ge.players.Clear();
            ge.tiles.Clear();
            ge.spawnpoints.Clear();
            ge.bullets.Clear();
            explosions.Clear();
            // Player ids 1 and 2 match the colours used on the end screen (id 2 gets a red star);
            // the start positions are replaced by Respawn below.
            ge.players.Add(Player.Load(new Player(), new Vector2(200, 500), 1, playerName1, maxLives, Content));
            ge.players.Add(Player.Load(new Player(), new Vector2(300, 500), 2, playerName2, maxLives, Content));

            ge.textures.box_health = Content.Load<Texture2D>("Boxes/Box_health");
            ge.textures.box_fast_bullet = Content.Load<Texture2D>("Boxes/Box_fast_bullet");
            ge.textures.box_strong_bullet = Content.Load<Texture2D>("Boxes/Box_strong_bullet");

            ge.textures.explosions = Content.Load<Texture2D>("Effects/explosion");

            ge.textures.end_frame = Content.Load<Texture2D>("GUI_other/end_frame");
            ge.textures.star_center = Content.Load<Texture2D>("GUI_other/star_center");
            ge.textures.comic_sans = Content.Load<SpriteFont>("Fonts/comic_sans");

            // The HUD is loaded with `ge` and this game, after the players exist.
            hud = HUD.Load(hud, ge, this, Content);
            // Tiles and spawn points are loaded before the respawn loop, so `ge` already holds the
            // map when Respawn receives it.
            LoadTiles(mapName);
            for (int i = 0; i < ge.players.Count; i++)
            {
                ge.players[i].Respawn(ge, false);
            }
        }

        /// <summary>
        /// Releases everything the ContentManager loaded.
        /// </summary>
        protected override void UnloadContent()
        {
            Content.Unload();
        }
        /// <summary>
        /// Runs on each tick of the Windows Forms timer.
        /// </summary>
        public void timer1_Tick(object sender, EventArgs e)
        {
            SpawnBox();
        }
        /// <summary>
        /// Places a pickup box at a random free spot, picks its kind, and rearms the timer with a
        /// new delay.
        /// </summary>
        public void SpawnBox()
        {

            // The timer is stopped and given a new delay of 20.6 to 55 seconds; it starts again
            // when a match starts or a tank or a shell takes the box.
            // One generator serves the whole method: generators made in the same instant share a
            // time-based seed and would give X and Y from the same sequence.
            Random random = new Random();
            timer1.Stop();
            timer1.Interval = 20000 + random.Next(600, 35000);
            // Retries until the box overlaps no player and no tile. X falls in [32, width - 32)
            // and Y in [32, height - 132), so in 1024x700 X is 32 to 991 and Y is 32 to 567, which
            // keeps the box off the bottom 132 px.
            while (true)
            {
                bool blocked = false;
                box = new Rectangle(random.Next(32, graphics.PreferredBackBufferWidth - 32), random.Next(32, graphics.PreferredBackBufferHeight - 32 - 100), 32, 32);
                foreach (Player p in ge.players)
                    if (BoxColision.GetColision(box, p.colisionBox).colision) blocked = true;
                foreach (Tile t in ge.tiles)
                    if (BoxColision.GetColision(box, t.colisionBox).colision) blocked = true;
                if (!blocked) break;
            }
            // Next(1, 140) gives 1 to 139: 1–64 make a health box (64 of 139), 65–100 a fast-shell
            // box (36), and 101–139 a strong-shell box (39).
            int r = random.Next(1, 140);
            if (r >= 1 && r < 65) box_type = Box_type.health;
            if (r >= 65 && r < 101) box_type = Box_type.fast_bullet;
            if (r >= 101 && r < 141) box_type = Box_type.strong_bullet;
        }
        /// <summary>
        /// Advances every explosion by one frame, then removes those whose isVisible is false;
        /// updating happens in a separate pass before removal.
        /// </summary>
        public void ManageExplosions(GameTime gameTime)
        {
            foreach (Explosion expl in explosions)
            {
                expl.Update(gameTime);
            }
            for (int i = 0; i < explosions.Count; i++)
            {
                if (explosions[i].isVisible == false)
                {
                    // Stepping the index back after RemoveAt makes the loop check the item that
                    // moved into this slot.
                    explosions.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// Handles global keys (Escape, M, F12) each frame, then runs the logic of the current
        /// state; match input and editing only run when the window is active or debug is on.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            ge.soundTrack = SongManager.RefreshSoundtrack(ge.soundTrack);

            // The Esc latch makes one press act once, however many frames the key is held; it
            // clears only when the key is up.
            if (Keyboard.GetState().IsKeyDown(Keys.Escape) && ge.keyReload.Esc == 0)
            {
                ge.keyReload.Esc = 1;

                // Escape quits the game from the menu, the match, the end screen and the paused
                // state; from help or the editor it returns to the main menu instead.
                if (gameState != GameState.menu_help && gameState != GameState.mapmaker) Exit();
                else
                {
                    if (gameState == GameState.menu_help)
                    {
                        gameState = GameState.menu;
                        // Sets every menu button visible again when leaving the help screen.
                        for (int i = 0; i < ge.menubuttons.Count; i++)
                            ge.menubuttons[i].visible = true;
                    }
                    else
                    {
                        if (gameState == GameState.mapmaker)
                        {
                            gameState = GameState.menu;
                        }
                    }
                }
            }
            else
                if (Keyboard.GetState().IsKeyUp(Keys.Escape)) ge.keyReload.Esc = 0;
            // M toggles music. When playing it stops and marks the soundtrack muted; otherwise it
            // plays the song at SoundtrackIndex and advances the index with wraparound. With 3
            // songs and index 2, it plays songs[2] and the index becomes 0.
            if (Keyboard.GetState().IsKeyDown(Keys.M) && ge.keyReload.M == 0)
            {
                ge.keyReload.M = 1;
                if (MediaPlayer.State == MediaState.Playing)
                {
                    MediaPlayer.Stop();
                    ge.soundTrack.muted = true;
                }
                else
                {
                    MediaPlayer.Play(ge.soundTrack.songs[ge.soundTrack.SoundtrackIndex]);
                    ge.soundTrack.muted = false;
                    ge.soundTrack.SoundtrackIndex++;
                    if (ge.soundTrack.SoundtrackIndex > ge.soundTrack.songs.Count - 1)
                        ge.soundTrack.SoundtrackIndex = 0;
                }
            }
            else
                if (Keyboard.GetState().IsKeyUp(Keys.M)) ge.keyReload.M = 0;

            if (this.IsActive || debug)
            {
                // F12 reopens the debug console, making a new form if the old one was closed.
                if (Keyboard.GetState().IsKeyDown(Keys.F12))
                {
                    if (ge.console.IsDisposed) ge.console = new ConsoleLib.FormConsole(this);
                    ge.console.Show();
                }
                // In debug mode each left press prints the cursor position once; this uses the
                // same LeftMouse latch as the editor.
                if (Mouse.GetState().LeftButton.ToString() == "Pressed" && debug && ge.keyReload.LeftMouse == 0)
                {
                    ge.keyReload.LeftMouse = 1;
                    ge.console.Print("LeftMouse: x = " + Mouse.GetState().X + "  | y = " + Mouse.GetState().Y);
                }
                else
                {
                    if (Mouse.GetState().LeftButton.ToString() == "Released" && debug) ge.keyReload.LeftMouse = 0;
                }
                if (gameState == GameState.play)
                {
                    // Positions at the start of the frame, restored below if either player ends
                    // the frame at (37.5, 37.5).
                    Vector2 oldPos_player1 = ge.players[0].pos;
                    Vector2 oldPos_player2 = ge.players[1].pos;

                    ManageExplosions(gameTime);

                    if (Keyboard.GetState().IsKeyDown(Keys.F6) && debug)
                    {
                        ge.players[0].pos.X = Mouse.GetState().X;
                        ge.players[0].pos.Y = Mouse.GetState().Y;
                    }
                    // Each shell is updated and then dropped if it is more than 100 px outside the
                    // window on any side or has hit something. The index steps back after a
                    // removal so no shell is skipped.
                    for (int i = 0; i < ge.bullets.Count; i++)
                    {
                        List<Player> players;
                        ge.bullets[i] = Bullet.Update(ge.bullets[i], hud, out players, this, Content);
                        if (ge.bullets[i].pos.X > Window.ClientBounds.Width + 100 || ge.bullets[i].pos.X < -100 || ge.bullets[i].pos.Y > Window.ClientBounds.Height + 100 || ge.bullets[i].pos.Y < -100)
                        {
                            ge.bullets.RemoveAt(i);
                            i--;
                        }
                        else
                        {
                            if (ge.bullets[i].colised == true)
                            {
                                ge.bullets.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                    // Tiles with health 0 or less are removed from the map.
                    for (int i = 0; i < ge.tiles.Count; i++)
                    {
                        if (ge.tiles[i].health <= 0)
                        {
                            ge.tiles.RemoveAt(i);
                            i--;
                        }
                    }

                    for (int i = 0; i < ge.players.Count; i++)
                    {
                        // End_delay rises once per frame for each player with no lives, so with
                        // one such player the end screen comes after 200 frames, and the box timer
                        // is stopped.
                        if (ge.players[i].stats.lives <= 0)
                        {
                            End_delay++;
                            if (End_delay >= 200)
                            {
                                End_delay = 0;
                                gameState = GameState.play_end;
                                timer1.Stop();
                            }
                        }

                        // Input is applied before collision, and each call's returned player
                        // replaces the stored one.
                        ge.players[i] = Player.KeyEvents(ge.players[i], this);
                        ge.players[i] = Player.Colision(ge.players[i], this);

                        // A shot is fired on the first frame `shoot` is set; after that `elapsed`
                        // grows by 0.1 per frame. Normal and fast shells can fire again once
                        // `elapsed` passes Bullet.reloadtime; other types wait until it passes
                        // reloadtime + 1, which is 10 frames longer.
                        if (ge.players[i].shoot)
                            if (!ge.players[i].shooted)
                            {
                                ge.bullets.Add(Player.Shoot(ge.players[i], Content));
                                ge.players[i].shooted = true;
                            }
                            else
                            {
                                ge.players[i].elapsed += 0.1f;
                                if (ge.players[i].elapsed > Bullet.reloadtime && (ge.players[i].bulletType == Bullet.BulletType.normal || ge.players[i].bulletType == Bullet.BulletType.fast))
                                {
                                    ge.players[i].shooted = false;
                                    ge.players[i].shoot = false;
                                    ge.players[i].elapsed = 0;
                                }
                                else
                                {
                                    if (ge.players[i].elapsed > Bullet.reloadtime + 1)
                                    {
                                        ge.players[i].shooted = false;
                                        ge.players[i].shoot = false;
                                        ge.players[i].elapsed = 0;
                                    }
                                }
                            }
                    }
                    // If either player ends the frame exactly at (37.5, 37.5), both players go
                    // back to their positions from the start of the frame.
                    if (ge.players[0].pos == new Vector2(37.5F) || ge.players[1].pos == new Vector2(37.5F))
                    {
                        ge.players[0].pos = oldPos_player1;
                        ge.players[1].pos = oldPos_player2;
                    }
                }
                else
                {
                    if (gameState == GameState.menu)
                    {
                        // Each menu button is updated against the mouse and the returned button
                        // replaces it.
                        for (int i = 0; i < ge.menubuttons.Count; i++)
                            ge.menubuttons[i] = MenuButton.mouseOver(ge.menubuttons[i], Mouse.GetState(), this);
                    }
                    else
                    {
                        if (gameState == GameState.play_end)
                        {
                            // End_delay was reset to 0 on entering play_end, so the end screen
                            // stays for 500 frames before the menu returns.
                            End_delay++;
                            if (End_delay >= 500)
                            {
                                End_delay = 0;
                                gameState = GameState.menu;
                            }
                        }
                        else
                        {
                            if (gameState == GameState.mapmaker)
                            {
                                // Reopens the editor form if the user closed it.
                                if (fmm.IsDisposed)
                                {
                                    fmm = new FormMapMaker(this);
                                    fmm.Show();
                                }

                                // A 2x2 box at the cursor, used to find which tiles and spawn
                                // zones a click hits.
                                Rectangle mouseBox = new Rectangle(Mouse.GetState().X, Mouse.GetState().Y, 2, 2);
                                // Left click: each tile under the cursor is changed to the type
                                // chosen in the form (1 smooth stone, 2 cobblestone, 3 bedrock, 4
                                // spawn point). Any other selection leaves the type at Air, and
                                // nothing changes.
                                if (Mouse.GetState().LeftButton.ToString() == "Pressed" && ge.keyReload.LeftMouse == 0)
                                {
                                    ge.keyReload.LeftMouse = 1;
                                    for (int i = 0; i < mapMaker.tiles.Count; i++)
                                    {
                                        if (BoxColision.GetColision(mouseBox, mapMaker.tiles[i].colisionBox).colision)
                                        {
                                            Tile.TileTypes newTileType = Tile.TileTypes.Air;
                                            bool canBe = true;
                                            switch (fmm.tileSelected)
                                            {
                                                case 1:
                                                    newTileType = Tile.TileTypes.SmoothStone;
                                                    break;
                                                case 2:
                                                    newTileType = Tile.TileTypes.CobbleStone;
                                                    break;
                                                case 3:
                                                    newTileType = Tile.TileTypes.Bedrock;
                                                    break;
                                                case 4:
                                                    canBe = true;
                                                    newTileType = Tile.TileTypes.Spawnpoint;
                                                    // A spawn point is accepted only if the 80x100 zone
                                                    // around the cursor (x - 40, y - 50) overlaps no
                                                    // non-Air tile and no existing spawn zone. If the
                                                    // click hits several tiles, the zone added on the
                                                    // first hit then blocks the next, so one click adds
                                                    // at most one spawn point.
                                                    foreach (Tile t in mapMaker.tiles)
                                                    {
                                                        if (BoxColision.GetColision(new Rectangle(mouseBox.X - 40, mouseBox.Y - 50, 80, 100), t.colisionBox).colision && t.type != Tile.TileTypes.Air)
                                                        {
                                                            canBe = false;
                                                            break;
                                                        }
                                                    }
                                                    foreach (Vector2 v in mapMaker.spawnPoints)
                                                    {
                                                        Rectangle spawnZone = new Rectangle((int)(v.X) - 40, (int)(v.Y) - 50, 80, 100);
                                                        if (BoxColision.GetColision(new Rectangle(mouseBox.X - 40, mouseBox.Y - 50, 80, 100), spawnZone).colision)
                                                        {
                                                            canBe = false;
                                                            break;
                                                        }
                                                    }
                                                    if (canBe)
                                                        mapMaker.spawnPoints.Add(new Vector2(mouseBox.X, mouseBox.Y));
                                                    break;
                                                default:
                                                    break;

                                            }
                                            // Solid tiles may not be placed where the clicked
                                            // tile's box overlaps any spawn zone, so spawn zones
                                            // stay clear.
                                            if (newTileType != Tile.TileTypes.Spawnpoint && newTileType != Tile.TileTypes.Air)
                                            {
                                                canBe = true;
                                                foreach (Vector2 v in mapMaker.spawnPoints)
                                                {
                                                    Rectangle spawnZone = new Rectangle(((int)(v.X) - 40), (int)(v.Y) - 50, 80, 100);
                                                    if (BoxColision.GetColision(mapMaker.tiles[i].colisionBox, spawnZone).colision)
                                                    {
                                                        canBe = false;
                                                        break;
                                                    }
                                                }
                                                if (canBe)
                                                {
                                                    // With Alt held, one free tile is added off-grid at
                                                    // the cursor and the search stops; without Alt,
                                                    // only grid tiles are retyped in place.
                                                    if (Keyboard.GetState().IsKeyDown(Keys.LeftAlt) || Keyboard.GetState().IsKeyDown(Keys.RightAlt))
                                                    {
                                                        mapMaker.tiles.Add(Tile.Load(new Tile(new Vector2(mouseBox.X, mouseBox.Y), newTileType, false), Content));
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // Without Alt, only grid tiles are retyped; a
                                                        // clicked off-grid tile is left as it is.
                                                        if (mapMaker.tiles[i].onGrid)
                                                            mapMaker.tiles[i] = Tile.Load(new Tile(mapMaker.tiles[i].pos, newTileType, true), Content);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                    if (Mouse.GetState().LeftButton.ToString() == "Released")
                                    ge.keyReload.LeftMouse = 0;
                                // Right click erases what is under the cursor: grid tiles become
                                // Air in place so the grid stays whole, off-grid tiles are
                                // removed, and spawn points whose 80x100 zone contains the cursor
                                // are removed.
                                if (Mouse.GetState().RightButton.ToString() == "Pressed" && ge.keyReload.RightMouse == 0)
                                {
                                    ge.keyReload.RightMouse = 1;
                                    for (int i = 0; i < mapMaker.tiles.Count; i++)
                                    {
                                        if (BoxColision.GetColision(mouseBox, mapMaker.tiles[i].colisionBox).colision)
                                        {
                                            if (mapMaker.tiles[i].onGrid)
                                                mapMaker.tiles[i] = Tile.Load(new Tile(mapMaker.tiles[i].pos, Tile.TileTypes.Air, true), Content);
                                            else
                                            {
                                                mapMaker.tiles.RemoveAt(i);
                                                i--;
                                            }
                                        }
                                    }
                                    for (int i = 0; i < mapMaker.spawnPoints.Count; i++)
                                    {
                                        Rectangle spawnZone = new Rectangle(((int)(mapMaker.spawnPoints[i].X) - 40), (int)(mapMaker.spawnPoints[i].Y) - 50, 80, 100);
                                        if (BoxColision.GetColision(mouseBox, spawnZone).colision)
                                        {
                                            mapMaker.spawnPoints.RemoveAt(i);
                                            i--;
                                        }
                                    }
                                }
                                else
                                    if (Mouse.GetState().RightButton.ToString() == "Released")
                                    ge.keyReload.RightMouse = 0;

                            }
                        }
                    }
                }
            }
            base.Update(gameTime);
        }
        /// <summary>
        /// Tiles the dirt texture in 128x128 squares, left to right and top to bottom. The &lt;=
        /// tests add a final column and row for the partial edge: in 1024x700 that is 9 columns (x
        /// 0 to 1024) and 6 rows (y 0 to 640).
        /// </summary>
        void DrawBackground(SpriteBatch spriteBatch)
        {

            int i = 0;
            int j = 0;
            while (j <= Window.ClientBounds.Height)
            {
                while (i <= Window.ClientBounds.Width)
                {
                    spriteBatch.Draw(ge.textures.background_dirt, new Rectangle(i, j, 128, 128), Color.White);
                    i += 128;
                }
                j += 128;
                i = 0;

            }
        }
        /// <summary>
        /// Draws the current state inside one SpriteBatch Begin/End pair, clearing the screen with
        /// a colour chosen by the state.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            if (gameState == GameState.menu)
            {
                GraphicsDevice.Clear(Color.Gray);
                spriteBatch.Draw(ge.textures.menu1_frame, new Rectangle(125, 125, 800, 500), Color.White);
                spriteBatch.Draw(ge.textures.logo, new Rectangle(290, 190, 470, 180), Color.White);
                spriteBatch.Draw(ge.textures.upjs, new Rectangle(840, 540, 75, 75), Color.White);
                foreach (MenuButton m in ge.menubuttons)
                    MenuButton.Draw(m, spriteBatch);
            }
            else
            {
                if (gameState == GameState.menu_help)
                {
                    GraphicsDevice.Clear(Color.Gray);
                    spriteBatch.Draw(ge.textures.menu1_frame, new Rectangle(125, 125, 800, 500), Color.White);
                    spriteBatch.Draw(ge.textures.holoGray, new Rectangle(175, 160, 350, 300), Color.White);
                    spriteBatch.Draw(ge.textures.holoGray, new Rectangle(175, 529, 380, 28), Color.Goldenrod);
                    spriteBatch.Draw(ge.textures.logo, new Rectangle(515, 175, 400, 140), Color.White);
                    // The help screen takes its font from the first menu button, so it needs
                    // LoadContent to have added the buttons.
                    spriteBatch.DrawString(ge.menubuttons[0].font, "by Example Author", new Vector2(649, 300), Color.Black);
                    spriteBatch.Draw(ge.textures.upjs_big, new Rectangle(625, 385, 200, 200), Color.White);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Control:", new Vector2(186, 170), Color.Black);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Player 1 (green): ", new Vector2(210, 195), Color.Black);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Movement: Arrows", new Vector2(234, 220), Color.Black);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Shoot: Right Control", new Vector2(234, 240), Color.Black);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Player 2 (red): ", new Vector2(210, 265), Color.Black);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Movement: W, A, S, D", new Vector2(234, 290), Color.Black);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Shoot: Left Control", new Vector2(234, 310), Color.Black);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Other:", new Vector2(186, 345), Color.Black);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Mute sound: M", new Vector2(210, 370), Color.Black);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Exit game: Escape", new Vector2(210, 395), Color.Black);
                    spriteBatch.DrawString(ge.menubuttons[0].font, "Press Esc to return to main menu.", new Vector2(186, 530), Color.Black);
                }
                else
                {
                    if (gameState == GameState.menu_play_paused)
                    {

                        GraphicsDevice.Clear(Color.Gray);
                        spriteBatch.Draw(ge.textures.menu1_frame, new Rectangle(125, 125, 800, 500), Color.White);
                        spriteBatch.Draw(ge.textures.logo, new Rectangle(290, 190, 470, 180), Color.White);
                        foreach (MenuButton m in ge.menubuttons)
                            MenuButton.Draw(m, spriteBatch);
                        // A full-window gray overlay drawn over the menu marks the paused state.
                        spriteBatch.Draw(ge.textures.holoGray, new Rectangle(0, 0, Window.ClientBounds.Width, Window.ClientBounds.Height), Color.White);
                    }
                    else
                    {
                        if (gameState == GameState.play || gameState == GameState.play_end)
                        {
                            // Draw order sets layering: tiles, box, shells, living players,
                            // explosions, then the HUD on top.
                            GraphicsDevice.Clear(Color.Khaki);
                            for (int i = 0; i < ge.tiles.Count; i++)
                                Tile.Draw(ge.tiles[i], spriteBatch);

                            // -100 is the "no box" marker that LoadContent_Play sets.
                            if (box.X != -100)
                            {
                                switch (box_type)
                                {
                                    case Box_type.health:
                                        spriteBatch.Draw(ge.textures.box_health, box, Color.White);
                                        break;
                                    case Box_type.fast_bullet:
                                        spriteBatch.Draw(ge.textures.box_fast_bullet, box, Color.White);
                                        break;
                                    case Box_type.strong_bullet:
                                        spriteBatch.Draw(ge.textures.box_strong_bullet, box, Color.White);
                                        break;
                                }

                            }
                            for (int i = 0; i < ge.bullets.Count; i++)
                                Bullet.Draw(ge.bullets[i], spriteBatch);

                            for (int i = 0; i < ge.players.Count; i++)
                                if (!ge.players[i].isdead)
                                    Player.Draw(ge.players[i], spriteBatch, debug, this);

                            foreach (Explosion expl in explosions)
                                expl.Draw(spriteBatch);

                            HUD.Draw(hud, ge, this, spriteBatch);

                            if (debug)
                            {
                                // In debug mode each spawn point's 80x100 zone is outlined with
                                // four 1 px strips stretched from `pixel`.
                                int borderWidth = 1;
                                foreach (Vector2 v in ge.spawnpoints)
                                {
                                    Rectangle colisionbox = new Rectangle((Convert.ToInt16(v.X) - 40), (Convert.ToInt16(v.Y) - 50), 80, 100);
                                    spriteBatch.Draw(pixel, new Rectangle(colisionbox.Left, colisionbox.Top, borderWidth, colisionbox.Height), Color.Black);
                                    spriteBatch.Draw(pixel, new Rectangle(colisionbox.Right, colisionbox.Top, borderWidth, colisionbox.Height), Color.Black);
                                    spriteBatch.Draw(pixel, new Rectangle(colisionbox.Left, colisionbox.Top, colisionbox.Width, borderWidth), Color.Black);
                                    spriteBatch.Draw(pixel, new Rectangle(colisionbox.Left, colisionbox.Bottom, colisionbox.Width, borderWidth), Color.Black);
                                }
                            }
                            // The end screen dims the match and, for each player who still has
                            // lives, draws stars, a frame, the centred name and the player's
                            // texture turned 315 degrees.
                            if (gameState == GameState.play_end)
                            {
                                spriteBatch.Draw(ge.textures.holoGray, new Rectangle(0, 0, Window.ClientBounds.Width, Window.ClientBounds.Height), Color.DarkGray);
                                foreach (Player p in ge.players)
                                    if (p.stats.lives > 0)
                                    {
                                        String Win = p.name;
                                        // The name is centred on x = 511 by subtracting half its
                                        // measured width.
                                        float winXLength = ge.textures.comic_sans.MeasureString(Win).X;
                                        Color starColor = Color.Green;
                                        // Stars are green for player 1 and red for player 2; they
                                        // are drawn before the frame, so the frame lies over them.
                                        if (p.id == 2) starColor = Color.Red;
                                        spriteBatch.Draw(ge.textures.star_center, new Vector2(194, 345), starColor);
                                        spriteBatch.Draw(ge.textures.star_center, new Vector2(709, 345), starColor);
                                        spriteBatch.Draw(ge.textures.end_frame, new Rectangle(109, 125, 800, 500), Color.White);
                                        spriteBatch.DrawString(ge.textures.comic_sans, Win, new Vector2(511 - winXLength / 2, 200), Color.Black);
                                        spriteBatch.Draw(p.tex2D, new Vector2(525 + p.tex2D.Height / 2, 150), null, Color.White, MathHelper.ToRadians(315), new Vector2(p.tex2D.Height, p.tex2D.Width), 1, SpriteEffects.None, 1);
                                    }
                            }


                        }
                        else
                        {
                            // The editor shows its own tiles and draws each spawn point's texture
                            // over the same 80x100 zone that is used for the placement checks.
                            if (gameState == GameState.mapmaker)
                            {
                                GraphicsDevice.Clear(Color.Khaki);

                                foreach (Tile t in mapMaker.tiles)
                                    Tile.Draw(t, spriteBatch);
                                foreach (Vector2 v in mapMaker.spawnPoints)
                                {
                                    Rectangle _hitbox = new Rectangle(((int)v.X) - 40, ((int)v.Y) - 50, 80, 100);
                                    spriteBatch.Draw(mapMaker.spawnTex, _hitbox, Color.White);
                                }
                            }
                        }
                    }
                }
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
