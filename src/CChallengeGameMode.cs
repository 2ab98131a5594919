using System;
using Microsoft.Xna.Framework;
using Engine;
using Engine.Gui;
using Engine.Input;
using Engine.Games.Sports;

namespace NumbersGame
{
    /// <summary>
    /// Single player challenge mode which progresses through a series of levels where
    /// the objective is to reach a certain score before the time limit expires.
    /// </summary>
    public class CChallengeGameMode : CNumbersGameMode
    {
        /// <summary>
        /// Number of playable levels, at least 1. Level index n is open when n is less than this
        /// count.
        /// </summary>
        int mUnlockedLevels;

        public CChallengeGameMode(CLayerParams param) 
            : base(param)
        {
            ParentMenuName = "SinglePlayerMenu";
            mUnlockedLevels = 1;
        }

        /// <summary>
        /// Number of levels that have been unlocked.
        /// </summary>
        public override int UnlockedMatchCount
        {
            get { return mUnlockedLevels; }
        }

        /// <summary>
        /// Opens the layer and makes it visible.
        /// </summary>
        /// <param name="param">Parameters to use for configuring the layer.</param>
        protected override void OnOpen(object param)
        {
            COpenParams openParams = param as COpenParams;

            // Split screen neither reads nor changes the unlock count. It selects level 0 unless
            // the params ask otherwise.
            if (IsSplitScreen)
            {
                if (openParams == null || openParams.SelectFirstMatch)
                {
                    SelectMatch(0);
                }
            }
            else
            {
                CProfileData profile = GetProfileData();
                if (openParams != null && openParams.SelectFirstMatch)
                {
                    mUnlockedLevels = 1;
                    SelectMatch(0);
                }
                else
                {
                    if (profile != null)
                    {
                        // The stored stage is the highest level index reached. Stage 2 gives 3
                        // unlocked levels and reopens level index 2.
                        mUnlockedLevels = profile.ChallengeModeStage + 1;
                    }
                    SelectMatch(UnlockedMatchCount - 1);
                }
            }
            
            base.OnOpen(param);            
        }

        /// <summary>
        /// Closes the layer and hides it.
        /// </summary>
        /// <param name="closingAllLayers">Whether or not a request to close all layers was issued.</param>
        protected override void OnClose(bool closingAllLayers)
        {
            base.OnClose(closingAllLayers);
        }

        /// <summary>
        /// Updates the game logic.
        /// </summary>
        /// <param name="elapsed">Elapsed game time since the last call to Update.</param>
        public override void Update(TTime elapsed)
        {
            base.Update(elapsed);
        }

        /// <summary>
        /// Stops the current match.
        /// </summary>
        /// <param name="closingAllLayers">True if the game mode forced the stop.</param>
        public override void QuitMatch(bool closingAllLayers)
        {
            // Captured before the base quit runs, so the later steps use the result of the match
            // that just ended.
            bool matchFinished = MatchFinished;
            bool matchSuccess = (matchFinished && MatchObjectiveAchieved);
            base.QuitMatch(closingAllLayers);            
            if (matchFinished)
            {
                if (matchSuccess)
                {
                    bool moveToNextLevel = AdvanceToNextLevel();
                    if (!closingAllLayers)
                    {
                        if (moveToNextLevel)
                        {
                            Engine.Gui.API.LayerManager.CloseLayer(ParentMenuName);
                            // Reopens this layer on the next level. SelectFirstMatch false makes
                            // OnOpen resume from progress, which AdvanceToNextLevel has just
                            // raised.
                            Engine.Gui.API.LayerManager.OpenLayer(this, new COpenParams() { SelectFirstMatch = false });
                        }
                    }
                }
                if (!IsSplitScreen)
                {
                    CProfileData profile = GetProfileData();
                    if (profile != null)
                    {
                        profile.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Advances to the next level.
        /// </summary>
        /// <returns>False if there are no more levels.</returns>
        private bool AdvanceToNextLevel()
        {
            // Fails on the last level, leaving the index and unlocks unchanged.
            bool valid = CurrentMatchIndex < MatchCount - 1;
            if (valid)
            {
                MoveToNextMatch();
                // Unlocks only grow, and only outside split screen, so replaying an earlier level
                // never lowers saved progress.
                if (!IsSplitScreen && CurrentMatchIndex >= mUnlockedLevels)
                {
                    mUnlockedLevels = CurrentMatchIndex + 1;

                    CProfileData profile = GetProfileData();
                    if (profile != null)
                    {
                        profile.ChallengeModeStage = CurrentMatchIndex;
                    }
                }
            }
            return valid;
        }

        public class COpenParams
        {
            public COpenParams()
            {
            }

            public bool SelectFirstMatch { get; set; }
        }
    }
}
