/*
 * Checks the map file format from both ends: a map edited in MapMaker and saved through fmm must
 * read back through MapReader with the same tiles and spawn points, and MapReader must drop lines
 * it cannot use and pad a short spawn point list.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace WindowsGame1.Tests
{
    public class MapTests
    {
        [Fact]
        public void MapMaker_SavedMap_ReadsBackWithTheSameTilesAndSpawnPoints()
        {
            TestGame game = TestGame.Shared;
            MapMaker mm = game.mapMaker = new MapMaker(game.Content, game);
            // What left clicks on grid cells and an Alt+click off the grid put in the map.
            mm.tiles[0] = Tile.Load(new Tile(mm.tiles[0].pos, Tile.TileTypes.Bedrock, true), game.Content);
            mm.tiles[20] = Tile.Load(new Tile(mm.tiles[20].pos, Tile.TileTypes.CobbleStone, true), game.Content);
            mm.tiles.Add(Tile.Load(new Tile(new Vector2(501, 333), Tile.TileTypes.SmoothStone, false), game.Content));
            mm.spawnPoints.AddRange(new[] { new Vector2(100, 400), new Vector2(700, 100), new Vector2(900, 500) });

            game.fmm.SaveMap("SavedByTest");
            try
            {
                MapInfo mi = MapReader.ReadMap("Maps\\SavedByTest.txt");
                // Only the three tiles set above come back; (32, 32) and (288, 96) are the grid
                // positions of cells 0 and 20, and the off-grid tile keeps its exact (501, 333).
                Assert.Equal(new[] { "Bedrock 32 32", "CobbleStone 288 96", "SmoothStone 501 333" },
                    mi.Tiles.Select(t => t.type + " " + t.pos.X + " " + t.pos.Y));
                Assert.Equal(mm.spawnPoints, mi.SpawnPoints);
            }
            finally
            {
                // Deleted in finally so that a failed check leaves no test map behind in Maps.
                File.Delete(Path.Combine("Maps", "SavedByTest.txt"));
            }
        }

        [Fact]
        public void MapReader_SkipsCommentsBlankLinesAndUnknownTiles_AndAddsDefaultsToFewSpawnPoints()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "map=rules", "", "/tile=64;64;Bedrock", "tile=64;128;Glass",
                "tile=-64;128;Bedrock", "tile=0;128;CobbleStone", "spawnpoint=0;50", "spawnpoint=300;400" });
            MapInfo mi = MapReader.ReadMap(file);
            File.Delete(file);

            // Of the four tile lines only the CobbleStone at (0, 128) survives; the
            // slash-prefixed, Glass and x = -64 lines are dropped. Two spawn points are padded to
            // six, and the list starts with (300, 400), not (0, 50).
            Assert.Equal(new Vector2(0, 128), mi.Tiles.Single().pos);
            Assert.Equal(6, mi.SpawnPoints.Count);
            Assert.Equal(new Vector2(300, 400), mi.SpawnPoints[0]);
        }
    }
}
