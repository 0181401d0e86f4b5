using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Toolkit1;

namespace WindowsGame1
{
    /// <summary>
    /// The map maker's tool window: what a left click places (tileSelected: 1 smooth stone,
    /// 2 cobblestone, 3 bedrock, 4 spawn point) and saving the map as Maps\name.txt.
    /// </summary>
    public class FormMapMaker : Form
    {
        Game1 game;
        public int tileSelected = 1;
        TextBox mapName = new TextBox();

        public FormMapMaker(Game1 game)
        {
            this.game = game;
            Text = "Map maker";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new System.Drawing.Size(160, 190);

            string[] tools = { "Smooth stone", "Cobblestone", "Bedrock", "Spawn point" };
            for (int i = 0; i < tools.Length; i++)
            {
                RadioButton rb = new RadioButton();
                rb.Text = tools[i];
                rb.Tag = i + 1;
                rb.Checked = i + 1 == tileSelected;
                rb.SetBounds(10, 10 + i * 25, 140, 22);
                rb.CheckedChanged += tool_CheckedChanged;
                Controls.Add(rb);
            }
            mapName.Text = "MyMap";
            mapName.SetBounds(10, 120, 140, 20);
            Button save = new Button();
            save.Text = "Save";
            save.SetBounds(10, 150, 140, 25);
            save.Click += save_Click;
            Controls.Add(mapName);
            Controls.Add(save);
        }

        void tool_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
                tileSelected = (int)rb.Tag;
        }

        void save_Click(object sender, EventArgs e)
        {
            SaveMap(mapName.Text);
            Text = "Saved " + mapName.Text;
        }

        /// <summary>
        /// Writes the edited map in the format MapReader reads: a first line it skips, then
        /// tile=x;y;Type for every tile that is not Air and spawnpoint=x;y for every spawn point.
        /// </summary>
        public void SaveMap(string name)
        {
            List<string> lines = new List<string>();
            lines.Add("map=" + name);
            foreach (Tile t in game.mapMaker.tiles)
                if (t.type != Tile.TileTypes.Air)
                    lines.Add("tile=" + (int)t.pos.X + ";" + (int)t.pos.Y + ";" + t.type);
            foreach (Vector2 v in game.mapMaker.spawnPoints)
                lines.Add("spawnpoint=" + (int)v.X + ";" + (int)v.Y);
            Toolkit.WriteText("Maps\\" + name + ".txt", lines.ToArray());
        }
    }
}
