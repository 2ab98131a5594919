/*
 * Tests drive the game through the inherited Run helper, passing input names and checking the
 * screen texts it returns, with the first entry being the start screen. They cover menu focus and
 * stacking, the end of input, the unlock flow and a missing data file reported through Output.
 */
using System.IO;
using Xunit;

namespace NumbersGame.Tests
{
    public class StartTests : Game
    {
        [Fact]
        public void StartShowsTheMainMenuWithSinglePlayerFocused()
        {
            string start = Run()[0];

            Assert.Contains("[MainMenu]\n  >Single player\n  Two players\n  Score board\n  Options\n  Unlock full version\n", start);
        }

        [Fact]
        public void MenusMoveTheFocusOpenOnTopAndClose()
        {
            // Eight inputs yield only eight screens, the start screen included, so the trailing
            // Down after the second Escape produces none.
            string[] screens = Run("Down", "Up", "Enter", "Down", "Enter", "Escape", "Escape", "Down");

            Assert.Contains(">Two players", screens[1]);
            Assert.Contains(">Single player", screens[2]);
            Assert.Contains("[SinglePlayerMenu]\n  >Demo  Reach 256 on a 4x4 board.\n  (Classic)\n  (Letters)\n  (Challenge)\n  (Arcade)\n", screens[3]);
            Assert.Contains(">(Classic)  Only in the full version.", screens[4]);
            Assert.Contains("Reach 2048", screens[4]);
            // Only the first four characters may differ between these two screens.
            Assert.Equal(screens[4].Substring(4), screens[5].Substring(4));
            Assert.DoesNotContain("[SinglePlayerMenu]", screens[6]);
            Assert.Contains(">Single player", screens[6]);
            Assert.Equal(8, screens.Length);
            Assert.DoesNotContain("[", screens[7]);
        }

        [Fact]
        public void TheEndOfInputEndsTheProgram()
        {
            Assert.Single(Run());
        }

        [Fact]
        public void UnlockShowsTheMarketplaceAndStaysInDemo()
        {
            // Four Downs move the focus from Single player to Unlock full version, the fifth menu
            // entry.
            string[] screens = Run("Down", "Down", "Down", "Down", "Enter", "wait 2");

            Assert.Contains("no payment taken", screens[5]);
            Assert.Contains(">Unlock full version", screens[6]);
            Assert.DoesNotContain("[PurchaseConfirmationDialog]", screens[6]);
        }

        [Fact]
        public void AMissingDataFileIsShownByTheErrorHandler()
        {
            string data = Path.Combine(System.AppContext.BaseDirectory, "Content", "SportsGameParams.xml");
            // The file is moved rather than deleted so the finally block can put it back for the
            // other tests.
            File.Move(data, data + ".hidden");
            try
            {
                Assert.Empty(Run());
                Assert.Matches("^Error: Could not find file .*SportsGameParams.xml.* \\(System.IO.FileNotFoundException\\)\n$", Output);
            }
            finally
            {
                File.Move(data + ".hidden", data);
            }
        }
    }
}
