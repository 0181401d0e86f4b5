/*
 * Parses a map text file into a MapInfo holding tiles, spawn points and drop points. The first
 * line is skipped. Each later line not starting with "/" is read as name=value, with the value
 * split on ';'. If fewer than three spawn points were read, five fixed defaults are appended.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Toolkit1;
using ConsoleLib;
using System.IO;

namespace WindowsGame1
{
    public class MapReader
    {
        public static MapInfo ReadMap(string mapfile)
        {
            MapInfo mi = new MapInfo();

            // The loop reads this many lines after the skipped header line.
            int lines = Toolkit.CountLinesInFile(mapfile) - 1;

            using (StreamReader sr = new StreamReader(mapfile))
            {
                sr.ReadLine();

                for (int i = 0; i < lines; i++)
                {
                    string s = sr.ReadLine();

                    // Lines starting with "/" are comments; an empty line has no setting name and
                    // matches no case below.
                    if (!s.StartsWith("/")) //neni komentar
                    {
                        List<string> retvals = new List<string>();

                        // TryParse writes 0 when it fails, so a bad number becomes 0. A tile
                        // accepts 0 because it checks x >= 0, but spawn and drop points require
                        // values above 0.
                        int x = -100, y = -100;

                        switch (Toolkit.getSetting(s, Toolkit.SettingType.name, "="))
                        {
                            case "tile":

                                Tile t = null;

                                // A tile line has the form x;y;Type. For example,
                                // tile=128;64;Bedrock adds a Bedrock tile at (128,64). Other type
                                // names leave t null and are skipped.
                                retvals = FormConsole.ProcessCommand(Toolkit.getSetting(s, Toolkit.SettingType.value, "="), ';');
                                if (retvals.Count > 2)
                                {
                                    int.TryParse(retvals[0], out x);
                                    int.TryParse(retvals[1], out y);

                                    switch (retvals[2])
                                    {
                                        case "SmoothStone":
                                            // Tiles are built with onGrid false and without
                                            // textures; Tile.Load fills those later.
                                            t = new Tile(new Vector2(x, y), Tile.TileTypes.SmoothStone, false);
                                            break;
                                        case "Bedrock":
                                            t = new Tile(new Vector2(x, y), Tile.TileTypes.Bedrock, false);
                                            break;
                                        case "CobbleStone":
                                            t = new Tile(new Vector2(x, y), Tile.TileTypes.CobbleStone, false);
                                            break;
                                    }

                                    if (t != null && x >= 0 && y >= 0)
                                    {
                                        mi.Tiles.Add(t);
                                    }
                                }

                                break;

                            case "spawnpoint":

                                retvals = FormConsole.ProcessCommand(Toolkit.getSetting(s, Toolkit.SettingType.value, "="), ';');

                                // Spawn and drop points take x;y, and any fields after the second
                                // are ignored.
                                if (retvals.Count > 1)
                                {
                                    int.TryParse(retvals[0], out x);
                                    int.TryParse(retvals[1], out y);

                                    if (x > 0 && y > 0)
                                    {
                                        mi.SpawnPoints.Add(new Vector2(x, y));
                                    }
                                }

                                break;

                            case "droppoint":

                                retvals = FormConsole.ProcessCommand(Toolkit.getSetting(s, Toolkit.SettingType.value, "="), ';');

                                if (retvals.Count > 1)
                                {
                                    int.TryParse(retvals[0], out x);
                                    int.TryParse(retvals[1], out y);

                                    if (x > 0 && y > 0)
                                    {
                                        mi.DropPoints.Add(new Vector2(x, y));
                                    }
                                }

                                break;

                        }
                    }

                }

            }



            // The defaults are added on top of the points already read, so a map with two spawn
            // points ends up with seven.
            if (mi.SpawnPoints.Count < 3)
            {
                mi.SpawnPoints.Add(new Vector2(900, 500));
                mi.SpawnPoints.Add(new Vector2(260, 125));
                mi.SpawnPoints.Add(new Vector2(190, 460));
                mi.SpawnPoints.Add(new Vector2(810, 80));
                mi.SpawnPoints.Add(new Vector2(512, 350));
            }

            return mi;
        }
    }

    /// <summary>
    /// The constructor creates all three lists, so ReadMap can add to them without null checks.
    /// </summary>
    public class MapInfo
    {
        public List<Tile> Tiles;
        public List<Vector2> SpawnPoints;
        public List<Vector2> DropPoints;

        public MapInfo()
        {
            Tiles = new List<Tile>();
            SpawnPoints = new List<Vector2>();
            DropPoints = new List<Vector2>();
        }
    }
}
