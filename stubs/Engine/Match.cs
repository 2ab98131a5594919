// Part of the stand-in for the game's engine (see README.md): a match and its results.
using System.Collections.Generic;
using System.Linq;
using Engine.Graphics;
using Engine.Gui.API;
using Engine.Input;
using Engine.Logic;

namespace Engine.Games.Sports
{
    public class CMatchParams
    {
        internal int GameModeId;
        internal int StageId;
        internal string Description;
        internal string PlayerClass;
        internal double PeriodSeconds;
        internal bool PublishScores;
        internal CPropertyParser Properties;
        internal CCamera FreeCamera;
        internal List<EControllerId> Controllers = new List<EControllerId>();

        public CPropertyParser GetCustomProperties()
        {
            return Properties;
        }
    }

    /// <summary>
    /// Loading (1 s), Playing (until every player has finished or the period is over),
    /// Finishing (4 s), then Results.
    /// </summary>
    public class CMatch
    {
        private enum EState
        {
            Loading,
            Playing,
            Finishing,
            Results
        }

        private CMatchParams mParams;
        private CStateMachine mStates = new CStateMachine();
        private TTime mPeriodTimer;
        private bool mPaused;

        internal List<CPlayer> Players = new List<CPlayer>();

        public CMatch(CMatchParams param)
        {
            mParams = param;
            for (int i = 0; i < param.Controllers.Count; i++)
            {
                CPlayerParams playerParams = new CPlayerParams
                {
                    GameModeId = param.GameModeId,
                    StageId = param.StageId,
                    CustomMatchProperties = param.Properties,
                    LocalIndex = i,
                    ControllerId = param.Controllers[i],
                    VoicePlayer = CSportsGame.VoicePlayer,
                    PublishScores = param.PublishScores
                };
                Players.Add((CPlayer)CReflectionHelper.Create(param.PlayerClass, playerParams));
            }
            mStates.AddState(new TState((int)EState.Loading, null, OnLoopLoadingState, null));
            mStates.AddState(new TState((int)EState.Playing, OnEnterPlayingState, OnLoopPlayingState, null));
            mStates.AddState(new TState((int)EState.Finishing, OnEnterFinishingState, OnLoopFinishingState, null));
            mStates.AddState(new TState((int)EState.Results, OnEnterResultsState, elapsed => (int)EState.Results, null));
            mStates.Begin((int)EState.Loading);
        }

        internal bool IsPlaying
        {
            get { return mStates.CurrentStateId == (int)EState.Playing; }
        }

        internal bool ShowsResults
        {
            get { return mStates.CurrentStateId == (int)EState.Results; }
        }

        public int LocalPlayersCount
        {
            get { return Players.Count; }
        }

        public CPlayer GetLocalPlayer(int index)
        {
            return Players[index];
        }

        protected internal virtual bool ObjectiveAchieved
        {
            get { return false; }
        }

        /// <summary>
        /// Advances the match unless it is paused.
        /// </summary>
        protected internal virtual void Update(TTime elapsed)
        {
            if (!mPaused)
            {
                mStates.Update(elapsed);
            }
        }

        private int OnLoopLoadingState(TTime elapsed)
        {
            if (mStates.CurrentStateLoopTime.Seconds < 1.0)
            {
                return (int)EState.Loading;
            }
            OnFinalLoadingStep();
            return (int)EState.Playing;
        }

        /// <summary>
        /// Sets up the players' cameras and displays, and closes the loading screen.
        /// </summary>
        protected internal virtual void OnFinalLoadingStep()
        {
            foreach (CPlayer player in Players)
            {
                player.InitCameras();
                player.EnableDisplay(true);
            }
            if (mParams.FreeCamera != null)
            {
                mParams.FreeCamera.Enabled = false;
            }
            LayerManager.CloseLayer("LoadingScreen");
        }

        protected internal virtual void OnEnterPlayingState()
        {
            foreach (CPlayer player in Players)
            {
                player.ChangeState(EGameState.Playing);
            }
        }

        private int OnLoopPlayingState(TTime elapsed)
        {
            mPeriodTimer += elapsed;
            OnPeriodTimerUpdate(mPeriodTimer);
            foreach (CPlayer player in Players)
            {
                player.Update(elapsed);
            }
            bool periodOver = mParams.PeriodSeconds > 0.0 && mPeriodTimer.Seconds >= mParams.PeriodSeconds;
            return (periodOver || Players.All(p => !p.IsPlaying)) ? (int)EState.Finishing : (int)EState.Playing;
        }

        protected internal virtual void OnPeriodTimerUpdate(TTime periodTimer)
        {
            foreach (CPlayer player in Players)
            {
                player.OnPeriodTimerUpdate(periodTimer);
            }
        }

        /// <summary>
        /// Finishes the players still playing; each stores its result and submits its scores.
        /// </summary>
        protected internal virtual void OnEnterFinishingState()
        {
            foreach (CPlayer player in Players)
            {
                if (player.IsPlaying)
                {
                    player.ChangeState(EGameState.Finished);
                }
                player.StoreMatchResultInProfile(mParams.StageId);
                player.SubmitScores();
            }
        }

        private int OnLoopFinishingState(TTime elapsed)
        {
            foreach (CPlayer player in Players)
            {
                player.Update(elapsed);
            }
            return mStates.CurrentStateLoopTime.Seconds < 4.0 ? (int)EState.Finishing : (int)EState.Results;
        }

        protected internal virtual void OnEnterResultsState()
        {
            CMatchResults results = new CMatchResults
            {
                GameModeId = mParams.GameModeId,
                ObjectiveAchieved = ObjectiveAchieved,
                MatchDescription = mParams.Description
            };
            foreach (CPlayer player in Players)
            {
                results.Entries.Add(new CMatchResults.TEntry { mPlayerName = player.Name, mScore = player.MatchScore, mClock = player.Clock });
            }
            LayerManager.OpenLayer("MatchResultsDialog", results);
        }

        /// <summary>
        /// Puts the period timer to zero and every player back into Playing.
        /// </summary>
        protected internal virtual void Restart()
        {
            mPeriodTimer = default(TTime);
            foreach (CPlayer player in Players)
            {
                player.Restart();
            }
        }

        internal void Pause(bool pause)
        {
            mPaused = pause;
            foreach (CPlayer player in Players)
            {
                player.OnPause(pause);
            }
        }

        internal void Release()
        {
            foreach (CPlayer player in Players)
            {
                player.Release();
            }
        }
    }

    public class CMatchResults
    {
        public struct TEntry
        {
            public string mPlayerName;
            public int mScore;
            public TTime mClock;
        }

        internal List<TEntry> Entries = new List<TEntry>();

        public int GameModeId { get; internal set; }

        public bool ObjectiveAchieved { get; internal set; }

        public string MatchDescription { get; internal set; }

        public int NumEntries
        {
            get { return Entries.Count; }
        }

        public TEntry GetEntry(int index)
        {
            return Entries[index];
        }

        /// <summary>
        /// The first of the entries with the highest score.
        /// </summary>
        public int GetWinnerIndexByHighestScore()
        {
            int winner = 0;
            for (int i = 1; i < Entries.Count; i++)
            {
                winner = Entries[i].mScore > Entries[winner].mScore ? i : winner;
            }
            return winner;
        }
    }
}
