/*
 * Drives one player's side of a sliding-number match. It finds the board layer and opens it with
 * sizes taken from the match properties. It forwards slide commands to the board and, on each
 * playing frame, copies the board's score into MatchScore and the display. The match finishes when
 * the board's highest tile reaches the target in classic or challenge modes, or when the board is
 * blocked. The clock follows the period timer, except in arcade, where it starts at a configured
 * number of seconds and this class does not advance it. The best score is loaded from the
 * controller's profile and raised as the score grows, and each match result is stored back and can
 * be published.
 */
using Microsoft.Xna.Framework;
using Engine;
using Engine.Assets;
using Engine.Events;
using Engine.Gui;
using Engine.Audio;
using Engine.Transform;
using Engine.Input;
using Engine.Games.Sports;
using Engine.Reflection;
using Engine.Rendering.Cameras;
using Engine.Profile;
using Engine.Vertices;

namespace NumbersGame
{
    public class CLocalPlayer: CPlayer
    {
        /// <summary>
        /// Name used to look up, open and close the board layer, so all three calls reach the same
        /// layer.
        /// </summary>
        private const string mBoardLayerName = "Board";

        private enum ESubEntityId
        {
            Board
        }

        /// <summary>
        /// Null when the layer is missing or is not an IBoard; every board call below checks for
        /// null first.
        /// </summary>
        private IBoard mBoard = null;

        /// <summary>
        /// Shown in the TargetDigits label; loaded from the profile and raised in UpdateScore
        /// whenever MatchScore passes it.
        /// </summary>
        private int mBestScoreClassic = 0;
        private int mTargetNumber = 0;
        /// <summary>
        /// True for modes 4 to 6; PlayVoice uses it to pan each player's voice to one side.
        /// </summary>
        private bool mSplitScreen = false;



        #region Construction and destruction

        public CLocalPlayer(CPlayerParams param): base(param)
        {
            mBoard = Engine.Gui.API.LayerManager.GetLayer(mBoardLayerName) as IBoard;

            mSplitScreen = param.GameModeId == (int)EGameMode.SplitScreenClassic || param.GameModeId == (int)EGameMode.SplitScreenChallenge || param.GameModeId == (int)EGameMode.SplitScreenArcade;

            CPropertyParser parser = param.CustomMatchProperties;
            // Target tile value for classic and challenge modes; TargetScoreReached compares the
            // board's highest number against it.
            mTargetNumber = parser.GetIntProperty("TargetNumber");

            // Load best score
            if (IsLocal)
            {
                CProfileData profileData = GetProfileData();
                // A controller without profile data leaves the best score at zero.
                if (profileData != null)
                {
                    mBestScoreClassic = profileData.BestScoreClassic;
                }
            }
        }

        public override void Release()
        {
            base.Release();

            Engine.Gui.API.LayerManager.CloseLayer(mBoardLayerName);
        }



        #endregion
    
        #region Commands

        private CProfileData GetProfileData()
        {
            return Engine.Input.API.ControllerManager.GetProfileData<CProfileData>(ControllerId);
        }

        protected override void Restart()
        {
            base.Restart();

            // Clock and score are zeroed before the board restarts, so the next match begins from
            // a zero score on a fresh board.
            ResetClock();            
            ResetScore();

            // Restart board for next match
            if (mBoard != null)
            {
                mBoard.Restart();
            }
        }

        protected override void InitCameras()
        {
            base.InitCameras();
        }
        
        protected override void EnableDisplay(bool enable)
        {
            base.EnableDisplay(enable);

            if (Display != null)
            {
                if (enable)
                {
                    Display.SetIntegerLabel("ScoreDigits", 0, false);

                    Display.ShowWindow("YouWin", false, default(TTime));
                    Display.ShowWindow("GameOver", false, default(TTime));

                    bool win = true;
                    Display.ShowWindow("Target", win, default(TTime));
                    Display.ShowWindow("TargetDigits", win, default(TTime));

                    if (win)
                    {
                        // The TargetDigits label holds the best score, not mTargetNumber;
                        // UpdateScore keeps it current during play.
                        Display.SetIntegerLabel("TargetDigits", mBestScoreClassic, false);
                    }
                }
            }

            // Open board
            if(enable)
            {
                CPropertyParser parser = PlayerParams.CustomMatchProperties;

                // Board geometry and tile type come from the custom match properties; the TileType
                // string must name an ETileType member, "Numbers" or "Letters", for StringToEnum.
                CBoardParams boardParams = new CBoardParams() {
                    Length = parser.GetIntProperty("BoardLength"),
                    TileSize = parser.GetIntProperty("TileSize"),
                    OriginX = parser.GetIntProperty("BoardOriginX"),
                    OriginY = parser.GetIntProperty("BoardOriginY"),
                    TileType = CStringHelper.StringToEnum<ETileType>(parser.GetStringProperty("TileType")),
                };

                Engine.Gui.API.LayerManager.OpenLayer(mBoardLayerName, boardParams);
            }
        }

        private bool GameModeIsChallenge { get { return PlayerParams.GameModeId == (int) EGameMode.Challenge || PlayerParams.GameModeId == (int) EGameMode.SplitScreenChallenge; } }

        private bool GameModeIsClassic { get { return PlayerParams.GameModeId == (int) EGameMode.Classic || PlayerParams.GameModeId == (int) EGameMode.SplitScreenClassic; } }

        private bool GameModeIsArcade { get { return PlayerParams.GameModeId == (int) EGameMode.Arcade || PlayerParams.GameModeId == (int) EGameMode.SplitScreenArcade; } }

        #endregion
    
        #region State mechanism

		public override void Update(TTime elapsed)
		{
			base.Update(elapsed);
        }

        protected override void OnPause(bool pause)
        {
            base.OnPause(pause);

            // De-pause
            if (IsLocal && !pause)
            {
                CProfileData profileData = GetProfileData();
            }
        }

        protected override void OnEnterPlayingState()
        {
            base.OnEnterPlayingState();

            ResetClock();
            ResetScore();
        }

        protected override int OnLoopPlayingState(TTime elapsed)
        {
            int state = base.OnLoopPlayingState(elapsed);

            // Determine match length
            MatchDuration += elapsed;

            // Update score
            UpdateScore();

            // Winner?
            if (TargetScoreReached || (mBoard != null && mBoard.IsBlocked))
            {
                // A blocked board ends the match too, but OnEnterFinishedState treats it as a
                // loss.
                state = (int)EGameState.Finished;
            }

            return state;
        }

        protected override void OnLeavePlayingState()
        {
            base.OnLeavePlayingState();
        }

        protected override void OnPeriodTimerUpdate(TTime periodTimer)
        {
            base.OnPeriodTimerUpdate(periodTimer);

            // Adding the difference sets Clock equal to the period timer: with Clock at 10 s and
            // the timer at 12 s, 2 s is added, giving 12 s.
            if (!GameModeIsArcade)
            {
                UpdateClock(periodTimer - Clock, false);
            }
        }

        private void ResetClock()
        {
            // Zeroed first so non-arcade modes count up from zero.
            Clock = default(TTime);
            MatchDuration = default(TTime);

            if(GameModeIsArcade)
            {
                CPropertyParser parser = PlayerParams.CustomMatchProperties;
                int startTimeInSeconds = parser.GetIntProperty("StartTimeInSeconds");

                // In arcade a StartTimeInSeconds of 90 starts the clock at 1:30.
                Clock = TTime.FromSeconds(startTimeInSeconds);
            }

            // Adds zero time, so Clock keeps the value just set.
            UpdateClock(default(TTime), true);
        }

        private void UpdateClock(TTime elapsed, bool forceDisplayUpdate)
        {
            // Callers pass a delta, not an absolute time.
            Clock+= elapsed;
        }

        protected override void OnEnterFinishedState()
        {
            base.OnEnterFinishedState();

            // Only a classic or challenge target counts as a win; a blocked board, a level whose
            // time runs out, and any finish in arcade play "KeepTrying".
            bool winner = TargetScoreReached;

            PlayVoice(winner ? "YouWin": "KeepTrying");

            if(Display != null)
            {
                // The result window stays up for 3.9 seconds.
                Display.ShowWindow(winner ? "YouWin" : "GameOver", true, TTime.FromMilliseconds(3900));
            }
        }

        protected override int OnLoopFinishedState(TTime elapsed)
        {
            int state = base.OnLoopFinishedState(elapsed);
            
            return state;
        }

        protected override void OnLeaveFinishedState()
        {
        }

        private void PlayVoice(string name)
        {
            if (PlayerParams.VoicePlayer != null)
            {
                if (mSplitScreen)
                {
                    // The player with LocalIndex 0 is panned fully left, and any other index fully
                    // right.
                    float pan = PlayerParams.LocalIndex == 0 ? -1.0f : +1.0f;

                    PlayerParams.VoicePlayer.Play(name, pan);
                }
                else
                {
                    PlayerParams.VoicePlayer.Play(name);
                }
            }
        }

        #endregion

        #region Score

        private void ResetScore()
        {
            MatchScore = 0;

            if(Display != null)
            {
                Display.SetIntegerLabel("ScoreDigits", MatchScore, false);

                bool win = true;
                Display.ShowWindow("Target", win, default(TTime));
                Display.ShowWindow("TargetDigits", win, default(TTime));
            }
        }

        private void UpdateScore()
        {
            // Store score
            if (mBoard != null && mBoard.IsReady && mBoard.Score != MatchScore)
            {
                MatchScore = mBoard.Score;

                if(MatchScore > mBestScoreClassic)
                {
                    mBestScoreClassic = MatchScore;
                }

                if (Display != null)
                {
                    Display.SetIntegerLabel("ScoreDigits", MatchScore, false);
                    Display.SetIntegerLabel("TargetDigits", mBestScoreClassic, false);
                }
            }
        }

        protected override void StoreMatchResultInProfile(int matchIndex)
        {
            CProfileData profileData = GetProfileData();
            if (profileData != null)
            {
                // Saves this match's score and clock under matchIndex; without profile data
                // nothing is saved.
                profileData.StoreMatchResult(matchIndex, MatchScore, Clock);
            }
        }

        protected override void SubmitScores()
        {
            if (PlayerParams.PublishScores)
            {
                // The same score goes to the global and the local board, keyed by game mode and
                // stage.
                int score = MatchScore;
                Engine.Games.API.ScoreBoardManager.InsertGlobalScore(PlayerParams.GameModeId, PlayerParams.StageId, Name, score);
                Engine.Games.API.ScoreBoardManager.InsertLocalScore(PlayerParams.GameModeId, PlayerParams.StageId, Name, score);
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// Always false in arcade modes and while the board is not ready.
        /// </summary>
        public bool TargetScoreReached { get { return (GameModeIsClassic || GameModeIsChallenge) && mBoard != null && mBoard.IsReady && mBoard.HighestNumber >= mTargetNumber; } }

        #endregion

        #region Game-specific commands

        /// <summary>
        /// Each slide is forwarded to the board and ignored when there is no board.
        /// </summary>
        public void SlideBoardUp()
        {
            if (mBoard != null)
            {
                mBoard.SlideUp();
            }
        }

        public void SlideBoardDown()
        {
            if (mBoard != null)
            {
                mBoard.SlideDown();
            }
        }

        public void SlideBoardLeft()
        {
            if (mBoard != null)
            {
                mBoard.SlideLeft();
            }
        }

        public void SlideBoardRight()
        {
            if (mBoard != null)
            {
                mBoard.SlideRight();
            }
        }
        #endregion
    }
}
