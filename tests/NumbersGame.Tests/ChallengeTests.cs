/*
 * Plays the challenge mode from scripted console lines and checks its save file: a won level must
 * store the next stage in Profiles/Player1.sav, enable Continue and load level 2, a level lost on
 * time must keep stage 0, and a two-player classic game must write no profile. As in the other
 * test classes, screens[0] is the start and screens[k] is the screen printed after the k-th text
 * line; actions in the script print nothing, and key or pad lines add half a second of play before
 * their screen.
 */
using System;
using System.IO;
using System.Linq;
using Engine;
using Xunit;

namespace NumbersGame.Tests
{
    public class ChallengeTests : Game
    {
        /// <summary>
        /// Reads the stage as the first 32-bit integer of the save; File.OpenRead throws if no game
        /// has saved yet.
        /// </summary>
        private static int SavedStage()
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead("Profiles/Player1.sav")))
            {
                return reader.ReadInt32();
            }
        }

        [Fact]
        public void AWonLevelAdvancesSavesAndContinues()
        {
            CPlatform.IsDemoVersion = false;
            int stage = -1;
            // These six lines start a new challenge game, so screens[4] is the challenge menu and
            // screens[5] the level intro; the 50 moves then fill screens[7] to screens[56], which
            // makes screens[57] the results after wait 5 and screens[58] the loading of level 2.
            object[] start = { "Enter", "Down", "Down", "Enter", "Enter", "wait 1" };
            // The action runs after the Enter that closes the results and before wait 1 is read,
            // so it sees the file as saved at that point.
            object[] next = { "wait 5", "Enter", (Action)(() => stage = SavedStage()), "wait 1", "Escape", "Down", "Enter", "Down", "Down", "Enter", "Down", "Enter" };

            string[] screens = Run(start.Concat(Moves(50)).Concat(next).ToArray());

            Assert.Contains("[ChallengeMenu]\n  >New game\n  (Continue)\n", screens[4]);
            Assert.Contains("Level 1: reach 64", screens[5]);
            Assert.Contains("You win!", screens[56]);
            Assert.Contains("YouWin", screens[56]);
            Assert.Contains("[MatchResultsDialog]\n  Level 1: reach 64 in two minutes\n  Player1\n", screens[57]);
            Assert.Contains("[LoadingScreen]\n  Level 2: reach 128 in three minutes\n", screens[58]);
            Assert.Equal(1, stage);
            Assert.Contains("[ChallengeMenu]\n  >New game\n  Continue\n", screens[65]);
            Assert.Contains("[LoadingScreen]\n  Level 2: reach 128 in three minutes\n", screens[67]);

            // A second game in the same folder finds the saved stage: New game opens the overwrite
            // dialog, Down then Enter leaves it with the menu as before, and Enter, Enter accepts
            // it and loads level 1.
            screens = Run("Enter", "Down", "Down", "Enter", "Enter", "Down", "Enter", "Enter", "Enter");

            Assert.Contains("[OverwriteSavedGameDialog]\n  Overwrite your saved progress?\n  >Yes  No\n", screens[5]);
            // Substring(4) drops the clock text, such as "2.0 ", so screens printed at different
            // times can compare; this holds while the time stays under 10 s.
            Assert.Equal(screens[4].Substring(4), screens[7].Substring(4));
            Assert.Contains("[LoadingScreen]\n  Level 1: reach 64 in two minutes\n", screens[9]);
        }

        [Fact]
        public void ALevelWhoseTimeRunsOutDoesNotAdvance()
        {
            CPlatform.IsDemoVersion = false;

            // wait 121 runs past the two-minute limit of level 1 in one step, so screens[6]
            // already shows the loss.
            string[] screens = Run("Enter", "Down", "Down", "Enter", "Enter", "wait 121", "wait 5", "Enter", "wait 2");

            Assert.Contains("Game over", screens[6]);
            Assert.Contains("KeepTrying", screens[6]);
            Assert.Contains("[MatchResultsDialog]\n  Level 1: reach 64 in two minutes\n", screens[7]);
            Assert.DoesNotContain("Level 2", string.Join("", screens));
            Assert.Equal(0, SavedStage());
        }

        [Fact]
        public void SplitScreenClassicShowsBothPlayersAndSavesNoProfile()
        {
            // With seed 11 the 73 slides end in game over at screens[79]; the last line, Enter,
            // leaves the results for the multiplayer menu.
            CMath.Random = new Random(11);

            string[] screens = Run(new object[] { "Down", "Enter", "pad 2 A", "Enter", "Enter", "wait 1" }.Concat(Moves(73)).Concat(new object[] { "wait 5", "Enter" }).ToArray());

            Assert.Contains("[PlayerDisplay2]", screens[6]);
            Assert.Contains("Game over", screens[79]);
            Assert.Contains("[MatchResultsDialog]\n  Two players: reach 2048\n  Player1  Player2\n", screens[80]);
            Assert.Contains("[LocalMultiplayerMenu]\n  >Classic", screens[81]);
            Assert.False(Directory.Exists("Profiles"));
        }
    }
}
