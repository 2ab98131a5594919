/*
 * Checks the screens around the board: the two-player lobby, the local multiplayer menu in the
 * demo, split-screen games driven by two controllers, the options spinners, the score board, the
 * purchase dialogs and the player camera with its sound listener. Each test plays scripted lines
 * through Game.Run in its own folder, so runs inside one test share saved files; "pad 2" lines act
 * as the second controller. Screens compare with Substring(4) to drop the clock text, such as "2.0
 * ", which works while times stay under 10 s.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Engine;
using Engine.Audio.API;
using Engine.Graphics;
using Engine.Graphics.API;
using Engine.Input;
using Engine.Input.API;
using Xunit;

namespace NumbersGame.Tests
{
    public class ScreenTests : Game
    {
        /// <summary>
        /// Down, Enter opens the lobby from the main menu, and pad 2 A joins the second controller,
        /// so screens[3] is the lobby with both players.
        /// </summary>
        private static readonly object[] sLobby = { "Down", "Enter", "pad 2 A" };

        [Fact]
        public void TheLobbyJoinsAndLeavesThePlayerTwo()
        {
            // pad 2 B leaves, so screens[4] equals the empty lobby; after joining again, Enter
            // opens the menu, and each Escape goes back one screen, with the lobby dropping player
            // two.
            string[] screens = Run("Down", "Enter", "pad 2 A", "pad 2 B", "pad 2 A", "Enter", "Escape", "Escape");

            Assert.Contains("[TwoPlayerLobby]\n  Player1\n  Player 2: press A to join\n", screens[2]);
            Assert.Contains("[TwoPlayerLobby]\n  Player1  Player2\n  Player 1: press A to play  Player 2: press B to leave\n", screens[3]);
            Assert.Equal(screens[2].Substring(4), screens[4].Substring(4));
            Assert.Contains("[LocalMultiplayerMenu]", screens[6]);
            Assert.Contains("[TwoPlayerLobby]\n  Player1\n  Player 2: press A to join\n", screens[7]);
            Assert.EndsWith("[MainMenu]\n  Single player\n  >Two players\n  Score board\n  Options\n  Unlock full version\n", screens[8]);
        }

        [Fact]
        public void TheLocalMultiplayerMenuShowsHelpAndDisablesTheFullModesInTheDemo()
        {
            // With sLobby and Enter, the menu is screens[4]; the help beside Classic follows the
            // focus, a disabled focus adds the full-version note, and Enter on the disabled Arcade
            // at screens[7] changes nothing.
            string[] screens = Run(sLobby.Concat(new object[] { "Enter", "Down", "Down", "Enter" }).ToArray());

            Assert.Contains("[LocalMultiplayerMenu]\n  >Classic  Both reach 2048 on one board.\n  (Challenge)\n  (Arcade)\n", screens[4]);
            Assert.Contains("[LocalMultiplayerMenu]\n  Classic  Both play the levels against the clock.\n  >(Challenge)  Only in the full version.\n", screens[5]);
            Assert.Contains("  Classic  Both score all they can in two minutes.\n  (Challenge)  Only in the full version.\n  >(Arcade)\n", screens[6]);
            Assert.Equal(screens[6].Substring(4), screens[7].Substring(4));
        }

        [Fact]
        public void SplitScreenPlaysTwoPlayersOnOneBoard()
        {
            // Each of the three runs reseeds 11, so they share the same starting board.
            CMath.Random = new Random(11);
            object[] start = sLobby.Concat(new object[] { "Enter", "Enter", "wait 1" }).ToArray();
            string[] padTwo = Run(start.Concat(new object[] { "pad 2 DPadLeft" }).ToArray());
            CMath.Random = new Random(11);
            string[] keys = Run(start.Concat(new object[] { "Left" }).ToArray());
            CMath.Random = new Random(11);
            string[] game = Run(start.Concat(Moves(73)).ToArray());

            Assert.Contains("[SplitScreenClassicGameMode]\n[PlayerDisplay1]\n  0\n  Best  0\n[Board]\n", padTwo[6]);
            Assert.Contains("[PlayerDisplay2]\n  0\n  Best  0\n", padTwo[6]);
            // Player two's DPadLeft must move the shared board like player one's Left key, and the
            // NotEqual shows that Left does change it.
            Assert.Equal(Board(keys[7]), Board(padTwo[7]));
            Assert.NotEqual(Board(keys[6]), Board(keys[7]));
            // The 73rd slide, at screens[79], ends the game with one KeepTrying for each player,
            // panned to opposite sides.
            Assert.Contains("Sounds: Slide, Merge, KeepTrying (pan -1), KeepTrying (pan 1)", game[79]);
        }

        [Fact]
        public void SplitScreenChallengeAndArcadePlayInTheFullVersion()
        {
            CPlatform.IsDemoVersion = false;

            string[] challenge = Run(sLobby.Concat(new object[] { "Enter", "Down", "Enter", "wait 1" }).ToArray());
            // wait 121 runs past the two minutes of arcade, so arcade[8] plays both losses and
            // arcade[9] lists both players in the results.
            string[] arcade = Run(sLobby.Concat(new object[] { "Enter", "Down", "Down", "Enter", "wait 121", "wait 5" }).ToArray());

            Assert.Contains("Two players, level 1: reach 64 in two minutes", challenge[6]);
            Assert.Contains("[PlayerDisplay2]", challenge[7]);
            Assert.Contains("Two players, arcade", arcade[7]);
            Assert.Contains("KeepTrying (pan -1), KeepTrying (pan 1)", arcade[8]);
            Assert.Contains("  Player1  Player2\n", arcade[9]);
        }

        [Fact]
        public void OptionsStepTheVolumesWithinTheirRange()
        {
            // Three Downs reach Options; the third Right holds music at 10, Down then Left moves
            // sound to 7, and Escape then Enter reopens the screen with both values kept.
            string[] screens = Run("Down", "Down", "Down", "Enter", "Right", "Right", "Right", "Down", "Left", "Escape", "Enter");

            Assert.Contains("[OptionsScreen]\n  >Music volume: 8\n  Sound volume: 8\n  Voice volume: 8\n", screens[4]);
            Assert.Contains(">Music volume: 9\n", screens[5]);
            Assert.Contains(">Music volume: 10\n", screens[7]);
            Assert.Contains(">Sound volume: 7\n", screens[9]);
            Assert.DoesNotContain("[OptionsScreen]", screens[10]);
            Assert.Contains("[OptionsScreen]\n  >Music volume: 10\n  Sound volume: 7\n  Voice volume: 8\n", screens[11]);
            Assert.Equal(10, SoundPlayer.MusicVolume);
            Assert.Equal(7, SoundPlayer.SoundVolume);
        }

        [Fact]
        public void TheScoreBoardRanksScrollsAndTogglesTheTables()
        {
            // One demo game is 200 slides, wait 5 for the results and Enter to leave them; the
            // script plays it six times from the single-player menu, then opens the score board
            // and scrolls, toggles and closes it.
            object[] game = new object[] { "Enter", "wait 1" }.Concat(Moves(200)).Concat(new object[] { "wait 5", "Enter" }).ToArray();
            object[] games = new object[] { "Enter" }.Concat(Enumerable.Repeat(game, 6).SelectMany(g => g)).Concat(new object[] { "Escape", "Down", "Down", "Enter", "Down", "Up", "Y", "Y", "Enter" }).ToArray();

            // Keeps only the last six screens: the score board, then Down, Up, Y, Y and Enter.
            string[] screens = Run(games).Reverse().Take(6).Reverse().ToArray();
            // Rank lines have a one-digit rank; five rows show for six games, with a v below them.
            int[] scores = Regex.Matches(screens[0], @"^ +(\d)  Player1 +(\d+)$", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[2].Value)).ToArray();
            string rows = Regex.Match(screens[0], @"  Scores on this machine  Classic\n(.*)  Y: world", RegexOptions.Singleline).Groups[1].Value;

            Assert.Equal(5, scores.Length);
            Assert.Equal(scores.OrderByDescending(s => s), scores);
            // The score is right-aligned in nine characters.
            Assert.StartsWith("    1  Player1           " + scores[0].ToString().PadLeft(9) + "\n", rows);
            Assert.EndsWith("  v\n", rows);
            // Down scrolls one row: a ^ appears above rank 2 and the v goes.
            Assert.Contains("  ^\n    2  Player1", screens[1]);
            Assert.DoesNotContain("  v\n", screens[1]);
            Assert.Equal(screens[0].Substring(4), screens[2].Substring(4));
            Assert.Contains("  Scores of the world  Classic\n" + rows + "  Post your scores with the full version.\n  Y: scores on this machine\n", screens[3]);
            Assert.Equal(screens[0].Substring(4), screens[4].Substring(4));
            Assert.DoesNotContain("[ScoreBoardScreen]", screens[5]);
        }

        [Fact]
        public void UnlockOpensThePurchaseDialogs()
        {
            // As the script's first item, this runs at the first read, after the game is built, so
            // the active controller already exists.
            Action cannotPurchase = () => ((CController)ControllerManager.GetActiveController(0)).CanPurchase = false;
            string[] refused = Run(cannotPurchase, "Down", "Down", "Down", "Down", "Enter");
            // The action completes the purchase while the dialog is open; after wait 1 the
            // confirmation shows over a menu without Unlock full version, and Enter closes it.
            string[] bought = Run("Down", "Down", "Down", "Down", "Enter", (Action)(() => CPlatform.IsDemoVersion = false), "wait 1", "Enter", "wait 2");

            Assert.Contains("[PurchaseNotAllowedDialog]\n  This profile can't make purchases.\n  >OK\n", refused[5]);
            Assert.Contains("[MainMenu]\n  >Single player\n  Two players\n  Score board\n  Options\n[PurchaseConfirmationDialog]\n", bought[6]);
            Assert.EndsWith("[MainMenu]\n  >Single player\n  Two players\n  Score board\n  Options\n", bought[8]);
        }

        [Fact]
        public void ThePlayerCameraZoomsFromItsDefaultAndChangesTheListener()
        {
            // An empty script builds the game and its cameras and ends at the first read, leaving
            // the managers set up for the calls below.
            Run();
            CPlayerCamera camera = new CPlayerCamera(1, 0, false);
            IFreeCamera far = CameraManager.GetCamera<IFreeCamera>("Player1Far");
            far.Position = new TVector3(5.0f, 1.0f, 0.0f);

            camera.Activate(true, new TVector3(0.0f, 2.0f, -3.0f), new TVector3(0.0f, 0.0f, 1.0f));
            camera.Zoom(0.5f);
            camera.Zoom(0.5f);
            Assert.Equal(new TAngle(22.5f, TAngle.EUnits.Degrees), CameraManager.GetCamera("Player1Near").FieldOfView);

            // Change switches to the far camera and moves listener 0 to its position; a second
            // Change goes back to the near view, with the listener at the position given to
            // Activate.
            camera.Change();
            Assert.True(far.Enabled);
            Assert.Equal(far.Position, SoundPlayer.ListenerPositions[0]);
            camera.Change();
            Assert.False(far.Enabled);
            Assert.Equal(new TVector3(0.0f, 2.0f, -3.0f), SoundPlayer.ListenerPositions[0]);
        }
    }
}
