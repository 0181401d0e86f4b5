/*
 * A dialog that collects two player names, a map file from the Maps folder and a lives count for a
 * new match. Start passes these to the game's StartNewGame and closes the form. Closing the form
 * by any other route calls the parameterless StartNewGame instead. The started flag tells
 * OnFormClosed which of the two cases happened.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Toolkit1;

namespace WindowsGame1
{
    /// <summary>
    /// The New game window: two player names, a map from Maps\ and the number of lives. Start
    /// begins the match; closing the window without starting returns to the menu.
    /// </summary>
    public class FormNewGame : Form
    {
        Game1 game;
        bool started = false;
        TextBox name1 = new TextBox();
        TextBox name2 = new TextBox();
        ComboBox map = new ComboBox();
        NumericUpDown lives = new NumericUpDown();
        Button start = new Button();

        public FormNewGame(Game1 game)
        {
            this.game = game;
            Text = "New game";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(260, 170);

            name1.Text = "Player 1";
            name2.Text = "Player 2";
            map.DropDownStyle = ComboBoxStyle.DropDownList;
            // The Maps path is relative to the current directory. If that folder has no .txt file,
            // setting index 0 below throws ArgumentOutOfRangeException.
            foreach (string file in Directory.GetFiles("Maps", "*.txt"))
                map.Items.Add(Toolkit.getFileName(file));
            map.SelectedIndex = 0;
            // Minimum 1 means the dialog never offers zero lives.
            lives.Minimum = 1;
            lives.Value = 3;
            start.Text = "Start";
            start.Click += start_Click;

            AddRow("Player 1 (green):", name1, 10);
            AddRow("Player 2 (red):", name2, 40);
            AddRow("Map:", map, 70);
            AddRow("Lives:", lives, 100);
            start.SetBounds(150, 135, 100, 25);
            Controls.Add(start);
            // Pressing Enter anywhere in the dialog clicks Start.
            AcceptButton = start;
        }

        void AddRow(string caption, Control control, int y)
        {
            Label label = new Label();
            label.Text = caption;
            // Each label sits 3 pixels lower than its control so the text lines up with the box at
            // x 140. Rows are placed 30 pixels apart.
            label.SetBounds(10, y + 3, 130, 20);
            control.SetBounds(140, y, 110, 20);
            Controls.Add(label);
            Controls.Add(control);
        }

        void start_Click(object sender, EventArgs e)
        {
            // This is set before Close, because Close runs OnFormClosed, which would otherwise
            // also start the default game.
            started = true;
            game.StartNewGame(name1.Text, name2.Text, (string)map.SelectedItem, (int)lives.Value);
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (!started)
                game.StartNewGame();
        }
    }
}
