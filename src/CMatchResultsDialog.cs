/*
 * Results dialog that fills per-player labels from the CMatchResults passed to OnOpen. It shows
 * the match description, then fills name and score labels for one player, or for two in
 * split-screen modes. In classic modes it also fills a minutes:seconds time label. Slots with no
 * entry have all three labels hidden. Labels are found by name (Name1, Score1, Time1 and so on),
 * and any that are missing are skipped.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Engine;
using Engine.Audio;
using Engine.Events;
using Engine.Gui;
using Engine.Profile;
using Engine.Transform;
using Engine.Input;
using Engine.Models;
using String = Engine.String;

namespace NumbersGame
{
    public class CMatchResultsDialog: CDialog
    {
        public CMatchResultsDialog(CLayerParams param):
            base(param)
        {
        }

        protected override void OnOpen(object param)
        {
            base.OnOpen(null);

            // Any other parameter type leaves the labels as they were.
            Engine.Games.Sports.CMatchResults results = param as Engine.Games.Sports.CMatchResults;
            if (results != null)
            {
                ShowResults(results);
                PlaySounds(results);
            }
        }

        protected override void OnClose(bool closingAllLayers)
        {
            base.OnClose(closingAllLayers);
        }

        private bool LevelCompleted(Engine.Games.Sports.CMatchResults results)
        {
            return results.ObjectiveAchieved;
        }

        private bool IsClassicGameMode(Engine.Games.Sports.CMatchResults results)
        {
            return results.GameModeId == (int) EGameMode.Classic || results.GameModeId == (int) EGameMode.SplitScreenClassic;
        }

        private bool IsChallengeGameMode(Engine.Games.Sports.CMatchResults results)
        {
            return results.GameModeId == (int) EGameMode.Challenge || results.GameModeId == (int) EGameMode.SplitScreenChallenge;
        }

        private bool IsSplitScreen(Engine.Games.Sports.CMatchResults results)
        {
            // True for modes 4 to 6.
            return results.GameModeId == (int) EGameMode.SplitScreenClassic || results.GameModeId == (int) EGameMode.SplitScreenChallenge || results.GameModeId == (int) EGameMode.SplitScreenArcade;
        }

        private void PlaySounds(Engine.Games.Sports.CMatchResults results)
        {
        }

        private void ShowResults(Engine.Games.Sports.CMatchResults results)
        {
            bool completed = LevelCompleted(results);
            bool splitScreen = IsSplitScreen(results);

            // Split screen shows both players' entries; otherwise only the first.
            int maxPlayers = splitScreen ? 2 : 1;

            int winnerIndex = results.GetWinnerIndexByHighestScore();

            ChangeLabelText("Description", new StringBuilder(results.MatchDescription));

            for (int i = 0; i < maxPlayers; ++i)
            {
                CLabel nameLabel = GetWindow("Name" + (i + 1)) as CLabel;
                CLabel scoreLabel = GetWindow("Score" + (i + 1)) as CLabel;
                CLabel timeLabel = GetWindow("Time" + (i + 1)) as CLabel;

                if (i < results.NumEntries)
                {
                    Engine.Games.Sports.CMatchResults.TEntry entry = results.GetEntry(i);

                    if (nameLabel != null)
                    {
                        HideWindow(nameLabel.Name, false);

                        nameLabel.Text = new StringBuilder(entry.mPlayerName);
                    }

                    if (scoreLabel != null)
                    {
                        HideWindow(scoreLabel.Name, false);

                        // The caption " Score" is left-aligned in nine characters, followed by
                        // three spaces, then the score right-aligned in five, so 620 appears as "
                        // 620".
                        scoreLabel.Text = new StringBuilder(string.Format("{0,-9}   {1,5}", " Score", entry.mScore));
                    }

                    // In challenge and arcade modes the time label keeps whatever visibility it
                    // already had.
                    if(timeLabel != null && IsClassicGameMode(results))
                    {
                        HideWindow(timeLabel.Name, false);

                        // Hours are folded into minutes below, so 1 h 5 min 3 s prints as "65:03".
                        int hours = 0, mins = 0, secs = 0;
                        entry.mClock.GetAsStopWatch(ref hours, ref mins, ref secs);

                        // Prints minutes and zero-padded seconds, so 1 min 6 s reads " 1:06".
                        timeLabel.Text = new StringBuilder(string.Format("{0,-9}   {1,2}:{2,2:D2}", " Time", hours * 60 + mins, secs));
                    }
                }
                else
                {
                    // Reached for a slot past the last entry, such as the second slot in split
                    // screen when only one entry exists.
                    if (nameLabel != null)
                    {
                        HideWindow(nameLabel.Name, true);
                    }

                    if (scoreLabel != null)
                    {
                        HideWindow(scoreLabel.Name, true);
                    }

                    if(timeLabel != null)
                    {
                        HideWindow(timeLabel.Name, true);
                    }
                }
            }
        }
    }
}
