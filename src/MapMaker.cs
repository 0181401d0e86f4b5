using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1
{
    /// <summary>
    /// The map being edited: a grid of 64 pixel Air cells over the play area above the 100 pixel
    /// HUD strip, and the spawn points placed on it.
    /// </summary>
    public class MapMaker
    {
        public List<Tile> tiles = new List<Tile>();
        public List<Vector2> spawnPoints = new List<Vector2>();
        public Texture2D spawnTex;

        public MapMaker(ContentManager Content, Game1 game)
        {
            spawnTex = Content.Load<Texture2D>("spawnpoint");
            // Tile positions are cell centres, so a cell spans 32 pixels each way.
            for (int y = 32; y + 32 <= game.Window.ClientBounds.Height - 100; y += 64)
                for (int x = 32; x + 32 <= game.Window.ClientBounds.Width; x += 64)
                    tiles.Add(Tile.Load(new Tile(new Vector2(x, y), Tile.TileTypes.Air, true), Content));
        }
    }
}
