using System;
using System.Windows.Forms;

namespace WindowsGame1
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                try
                {
                    using (Game1 game = new Game1())
                    {
                        ((Form)Control.FromHandle(game.Window.Handle)).ShowIcon = false;
                        game.Run();
                    }
                    
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                    
                }
            }
            else if (args[0] == "debug")
            {
                MessageBox.Show("Game is running in Visual Studio debug mode !\nAny unexcepted error report will not be shown without running VS 2010 !");

                using (Game1 game = new Game1())
                {
                    ((Form)Control.FromHandle(game.Window.Handle)).ShowIcon = false;
                    game.Run();
                    
                }

            }
        }
    }
#endif
}
