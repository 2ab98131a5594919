/*
 * Plays single-player games from scripted lines and checks the board, score, sounds, clock and
 * menus against the rules of sliding, merging, winning, losing and pausing. Helpers seed
 * CMath.Random before each run so tile placement repeats, then read numbers back out of the
 * printed text: Cells turns the board rows into 16 values, Score reads the first player's score,
 * and Clock asks the game-mode layer, which stays reachable through LayerManager after Run
 * returns. With sDemo in front, screens[3] is the first board and the board after the m-th slide
 * is screens[3 + m].
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Engine;
using Engine.Games.Sports;
using Engine.Gui.API;
using Engine.Input;
using Xunit;

namespace NumbersGame.Tests
{
    public class MatchTests : Game
    {
        /// <summary>
        /// Enter picks Single player, Enter the Demo, and wait 1 lets the loading screen close.
        /// </summary>
        private static readonly string[] sDemo = { "Enter", "Enter", "wait 1" };

        /// <summary>
        /// The demo game, then count moves, then the rest.
        /// </summary>
        private static string[] PlayDemo(int seed, int count, params object[] rest)
        {
            CMath.Random = new Random(seed);
            return Run(sDemo.Concat(Moves(count)).Concat(rest).ToArray());
        }

        /// <summary>
        /// Seeds 1 every time and keeps only the board rows of the last screen, so two scripts
        /// compare equal exactly when they leave the same board.
        /// </summary>
        private static string[] Slides(params string[] moves)
        {
            CMath.Random = new Random(1);
            return Board(Run(sDemo.Concat(moves).ToArray()).Last());
        }

        private static int[] Cells(string screen)
        {
            // Joins the four rows in reading order, so the index is row * 4 + column; "empty"
            // gives 0 and any other token is parsed from its seventh character on, so it must be a
            // six-character prefix followed by the number.
            return string.Join(" ", Board(screen)).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => c == "empty" ? 0 : int.Parse(c.Substring(6))).ToArray();
        }

        private static int Score(string screen)
        {
            // Takes the digits on the line right after [PlayerDisplay1]; int.Parse throws on a
            // screen without that display.
            return int.Parse(Regex.Match(screen, @"\[PlayerDisplay1\]\n  (\d+)\n").Groups[1].Value);
        }

        private static TTime Clock(string gameMode)
        {
            // Reads player one's clock from the layer as it is when called, either after a Run or
            // from an action inside the script.
            return ((CGameMode)LayerManager.GetLayer(gameMode)).GetLocalPlayer(EControllerId.One).Clock;
        }

        [Fact]
        public void TheDemoGameLoadsThenShowsTheBoardAndTheDisplay()
        {
            string[] screens = Run("Enter", "Enter", "wait 1");

            Assert.Contains("[LoadingScreen]\n  Demo: reach 256\n", screens[2]);
            Assert.DoesNotContain("[LoadingScreen]", screens[3]);
            Assert.Contains("[PlayerDisplay1]\n  0\n  Best  0\n", screens[3]);
            Assert.Equal(2, Cells(screens[3]).Count(c => c == 2 || c == 4));
            Assert.Equal(14, Cells(screens[3]).Count(c => c == 0));
        }

        [Fact]
        public void TheStickAndThePadSlideAsTheKeysDo()
        {
            // Holding the stick at 0.9 up sends a scale action on each line, yet it must slide
            // only once, and the NotEqual below shows that a second Up would change the board;
            // dropping to 0 sends a release, so the next push slides again.
            Assert.Equal(Slides("Up"), Slides("stick 1 0 0.9", "stick 1 0 0.9"));
            Assert.NotEqual(Slides("Up"), Slides("Up", "Up"));
            Assert.Equal(Slides("Up", "Up"), Slides("stick 1 0 0.9", "stick 1 0 0", "stick 1 0 0.9"));
            // 0.5 up leaves the starting board, so that push is too weak to slide.
            Assert.Equal(Slides(), Slides("stick 1 0 0.5"));
            // Up at 0.7 and Right at 0.9 both send a scale action, Up first, yet the result must
            // be a single Right.
            Assert.Equal(Slides("Right"), Slides("stick 1 0.9 0.7"));
            Assert.Equal(Slides("Left"), Slides("pad 1 DPadLeft"));
        }

        /// <summary>
        /// Each line of the board along the slide, from the edge it slides to: tiles close up and
        /// two equal neighbours merge once; a slide that changes the board adds one tile.
        /// </summary>
        [Fact]
        public void EverySlideMovesMergesAndScoresByTheRules()
        {
            string[] screens = PlayDemo(1, 120);

            for (int move = 0; move < 120; move++)
            {
                int[] before = Cells(screens[move + 3]);
                int[] after = Cells(screens[move + 4]);
                int[] expected = new int[16];
                int gained = 0;
                for (int line = 0; line < 4; line++)
                {
                    // move % 4 follows the order of Moves, so LineCell walks each line from the
                    // edge the slide goes to.
                    int[] cells = Enumerable.Range(0, 4).Select(i => LineCell(move % 4, line, i)).ToArray();
                    int[] tiles = cells.Select(c => before[c]).Where(n => n > 0).ToArray();
                    int to = 0;
                    for (int i = 0; i < tiles.Length; i++, to++)
                    {
                        // Tiles pair from the edge: a line reading 2, 2, 2, 0 gives tiles [2, 2,
                        // 2]; i = 0 merges into 4 at cells[0] and gains 4, the i++ in the gain
                        // skips the partner, and the third 2 lands at cells[1], giving 4, 2, 0, 0.
                        bool merge = i + 1 < tiles.Length && tiles[i] == tiles[i + 1];
                        expected[cells[to]] = merge ? tiles[i] * 2 : tiles[i];
                        gained += merge ? tiles[i++] * 2 : 0;
                    }
                }
                // A slide that leaves every cell as it was is not a move: it must add no tile and
                // play no Slide sound.
                bool moved = !expected.SequenceEqual(before);
                // After a move, the new tile is the only cell that differs from the computed
                // board; it must sit on a cell left empty and hold 2 or 4.
                int[] added = Enumerable.Range(0, 16).Where(c => after[c] != expected[c]).ToArray();

                Assert.Equal(moved ? 1 : 0, added.Length);
                Assert.All(added, c => Assert.True(expected[c] == 0 && (after[c] == 2 || after[c] == 4)));
                // The score grows by the sum of the merged tiles, 4 in the example above.
                Assert.Equal(gained, Score(screens[move + 4]) - Score(screens[move + 3]));
                Assert.Equal(moved, screens[move + 4].Contains("Slide"));
                Assert.Equal(gained > 0, screens[move + 4].Contains("Merge"));
            }
        }

        /// <summary>
        /// Cell index of the i-th cell of a line, from the edge that the slide of Moves (Up, Right,
        /// Down, Left) slides to.
        /// </summary>
        private static int LineCell(int direction, int line, int i)
        {
            switch (direction)
            {
                case 0: return i * 4 + line;
                case 1: return line * 4 + 3 - i;
                case 2: return (3 - i) * 4 + line;
                default: return line * 4 + i;
            }
        }

        [Fact]
        public void ReachingTheTargetWinsShowsTheResultsAndSavesTheBestScore()
        {
            CMath.Random = new Random(1);
            // sDemo, wait 5 and 123 slides put the winning slide at screens[127]; wait 5 then
            // shows the results, and Enter returns to the menu at screens[129].
            string[] screens = Run(sDemo.Concat(new object[] { "wait 5" }).Concat(Moves(123)).Concat(new object[] { "wait 5", "Enter" }).ToArray());
            string win = screens[127];
            string results = screens[128];
            int score = Score(win);

            Assert.Contains("You win!", win);
            Assert.Contains("Sounds: Slide, Merge, YouWin", win);
            // The clock ran 5 s, then through 123 slides of half a second each: 66.5 s.
            Assert.Contains("[MatchResultsDialog]\n  Demo: reach 256\n  Player1\n   Score       " + score + "\n   Time        1:06\n  >OK\n", results);
            // In the demo the other modes are shown disabled, in parentheses.
            Assert.EndsWith("[SinglePlayerMenu]\n  >Demo  Reach 256 on a 4x4 board.\n  (Classic)\n  (Letters)\n  (Challenge)\n  (Arcade)\n", screens[129]);
            Assert.True(File.Exists("Profiles/Player1.sav"));
            // A new run in the same folder reads the saved profile, so the best score on its first
            // board equals this game's score.
            Assert.Contains("Best  " + score + "\n", Run(sDemo)[3]);
        }

        [Fact]
        public void ABlockedBoardEndsTheGame()
        {
            // With seed 11 the 73rd slide, at screens[76], leaves no move, and wait 5 then shows
            // the results.
            string[] screens = PlayDemo(11, 73, "wait 5");

            Assert.Contains("Game over", screens[76]);
            Assert.Contains("KeepTrying", screens[76]);
            Assert.DoesNotContain("You win!", screens[76]);
            Assert.Contains("[MatchResultsDialog]", screens[77]);
        }

        [Fact]
        public void PauseStopsTheGameRestartsAndQuits()
        {
            TTime paused = default(TTime);
            // Escape at screens[8] pauses; the action reads the clock right then, and neither wait
            // 3 nor Left may change the clock or the screen.
            string[] screens = PlayDemo(1, 4, "Escape", (Action)(() => paused = Clock("DemoGameMode")), "wait 3", "Left");

            Assert.Contains("[PauseMenu]\n  >Restart\n  Quit\n", screens[8]);
            Assert.Equal(paused.Seconds, Clock("DemoGameMode").Seconds);
            Assert.Equal(screens[8].Substring(4), screens[9].Substring(4));
            Assert.Equal(screens[9].Substring(4), screens[10].Substring(4));

            // A second Escape resumes, so the clock runs on past 3 s.
            screens = PlayDemo(1, 4, "Escape", "Escape", "wait 1");
            Assert.DoesNotContain("[PauseMenu]", screens[9]);
            Assert.True(Clock("DemoGameMode").Seconds > 3.0);

            // Enter on Restart starts a fresh board with score 0 and two tiles.
            screens = PlayDemo(1, 4, "Escape", "Enter");
            Assert.DoesNotContain("[PauseMenu]", screens[9]);
            Assert.Contains("[PlayerDisplay1]\n  0\n", screens[9]);
            Assert.Equal(2, Cells(screens[9]).Count(c => c > 0));

            // Down, Enter picks Quit, which goes straight to the menu, with no results dialog and
            // no profile written.
            screens = PlayDemo(1, 4, "Escape", "Down", "Enter", "wait 5");
            Assert.EndsWith("[SinglePlayerMenu]\n  >Demo  Reach 256 on a 4x4 board.\n  (Classic)\n  (Letters)\n  (Challenge)\n  (Arcade)\n", screens[10]);
            Assert.DoesNotContain("[MatchResultsDialog]", screens[11]);
            Assert.False(Directory.Exists("Profiles"));
        }

        [Fact]
        public void ClassicAndLettersArePlayedInTheFullVersion()
        {
            CPlatform.IsDemoVersion = false;

            string[] classic = Run("Enter", "Enter", "wait 1");
            string[] letters = Run("Enter", "Down", "Enter", "wait 1");

            // In the full version, focus starts on Classic, so Enter, Enter starts it and Enter,
            // Down, Enter starts Letters, whose board opens with two tiles of A or B.
            Assert.Contains("[SinglePlayerMenu]\n  Reach 2048 on a 4x4 board.\n  >Classic\n  Letters\n", classic[1]);
            Assert.Contains("Classic: reach 2048", classic[2]);
            Assert.Equal(2, Cells(classic[3]).Count(c => c > 0));
            Assert.Contains("Letters: reach K", letters[3]);
            Assert.Equal(2, Regex.Matches(string.Join(" ", Board(letters[4])), @"Letter[AB]").Count);
        }

        [Fact]
        public void ArcadeStartsTheClockAtItsStartTimeAndEndsWithItsPeriod()
        {
            CPlatform.IsDemoVersion = false;
            TTime start = default(TTime);

            // The action runs after the loading wait; the clock must read 120 s then, game over
            // must come between 118 and 120 s later, and wait 4 then shows the results.
            string[] screens = Run("Enter", "Down", "Down", "Down", "Enter", "wait 1", (Action)(() => start = Clock("ArcadeGameMode")), "wait 118", "wait 2", "wait 4");

            Assert.Equal(120.0, start.Seconds);
            Assert.DoesNotContain("Game over", screens[7]);
            Assert.Contains("Game over", screens[8]);
            Assert.Contains("KeepTrying", screens[8]);
            Assert.Contains("[MatchResultsDialog]\n  Arcade: score all you can in two minutes\n  Player1\n", screens[9]);
        }
    }
}
