/*
 * A console window for the game: Enter in the bottom text box runs the typed line as a command and
 * then clears the box. RunCommand echoes the line into the output list, splits it at spaces and
 * dispatches on the first word to members of the Game1 given to the constructor, so commands act
 * on the running game. Print appends a line and scrolls it into view.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using WindowsGame1;

namespace ConsoleLib
{
    /// <summary>
    /// The game's console (F12): printed lines above, and an input line whose Enter runs a
    /// command on the game.
    /// </summary>
    public class FormConsole : Form
    {
        Game1 game;
        ListBox output = new ListBox();
        TextBox input = new TextBox();

        public FormConsole(Game1 game)
        {
            this.game = game;
            Text = "Console";
            ClientSize = new System.Drawing.Size(420, 300);
            output.Dock = DockStyle.Fill;
            input.Dock = DockStyle.Bottom;
            input.KeyDown += input_KeyDown;
            Controls.Add(output);
            Controls.Add(input);
            ActiveControl = input;
        }

        public void Print(string text)
        {
            output.Items.Add(text);
            // Moving TopIndex to the last item scrolls the list so that the newest line is
            // visible.
            output.TopIndex = output.Items.Count - 1;
        }

        /// <summary>
        /// Splits text into the pieces between the separators, e.g. "64;96;Bedrock" with ';'
        /// gives "64", "96" and "Bedrock".
        /// </summary>
        public static List<string> ProcessCommand(string text, char separator)
        {
            // Empty pieces are kept, so "a  b" gives "a", "", "b", and an empty text gives one
            // empty string.
            return new List<string>(text.Split(separator));
        }

        /// <summary>
        /// debug, songpos, newgame [player1 player2 map lives], mapmaker [name].
        /// </summary>
        public void RunCommand(string command)
        {
            Print("> " + command);
            List<string> args = ProcessCommand(command, ' ');
            // args[0] always exists, because Split returns at least one piece. An empty line
            // reaches default and prints "Unknown command: ".
            switch (args[0])
            {
                case "debug":
                    game.debug = !game.debug;
                    Print("debug = " + game.debug);
                    break;
                case "songpos":
                    game.ShowSongPosition();
                    break;
                case "newgame":
                    // All four arguments are needed: "newgame A B map1 5" gives a Count of 5. With
                    // fewer, the words are ignored and the parameterless StartNewGame runs.
                    if (args.Count > 4)
                    {
                        int lives;
                        // If the lives word does not parse, TryParse leaves lives at 0, and that 0
                        // is passed on.
                        int.TryParse(args[4], out lives);
                        game.StartNewGame(args[1], args[2], args[3], lives);
                    }
                    else
                        game.StartNewGame();
                    break;
                case "mapmaker":
                    // Only the first word after "mapmaker" is used as the name; any further words
                    // are ignored.
                    if (args.Count > 1)
                        game.StartMapMaker(args[1]);
                    else
                        game.StartMapMaker();
                    break;
                default:
                    Print("Unknown command: " + args[0]);
                    break;
            }
        }

        void input_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                RunCommand(input.Text);
                input.Clear();
                // Suppressing the key press keeps the Enter from reaching the text box after the
                // command has run.
                e.SuppressKeyPress = true;
            }
        }
    }
}
