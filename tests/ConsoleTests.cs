/*
 * Types commands into a FormConsole on the shared game and checks what each one does: debug
 * toggles, newgame with names, a map and lives starts a match, mapmaker opens the editor, and a
 * bare newgame returns to the menu.
 */
using ConsoleLib;
using Xunit;

namespace WindowsGame1.Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void Commands_ReachTheGame()
        {
            TestGame game = TestGame.Shared;
            FormConsole console = new FormConsole(game);
            // Shared starts with debug on, so the first toggle turns it off and the second puts it
            // back on for the tests that follow.
            console.RunCommand("debug");
            Assert.False(game.debug);
            console.RunCommand("debug");
            Assert.True(game.debug);

            console.RunCommand("newgame Ann Bob Arena 2");
            Assert.Equal(Game1.GameState.play, Game1.gameState);
            Assert.Equal("Bob", Game1.ge.players[1].name);
            Assert.Equal(2, Game1.ge.players[1].stats.lives);
            console.RunCommand("mapmaker Mine");
            Assert.Equal(Game1.GameState.mapmaker, Game1.gameState);
            console.RunCommand("newgame");
            Assert.Equal(Game1.GameState.menu, Game1.gameState);
            console.Dispose();
        }
    }
}
