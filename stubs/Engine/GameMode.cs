// Part of the stand-in for the game's engine (see README.md): game modes, the layers that run matches.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Engine.Graphics;
using Engine.Gui;
using Engine.Gui.API;
using Engine.Input;
using Engine.Input.API;

namespace Engine.Games.Sports
{
    public interface IGameMode
    {
        bool IsOnlineMatch { get; }

        bool IsOnlineHost { get; }

        void PauseMatch(bool pause);

        void RestartMatch();

        void QuitMatch(bool closingAllLayers);
    }

    /// <summary>
    /// A layer that plays the matches of its data, one at a time.
    /// </summary>
    public class CGameMode : CLayer, IGameMode
    {
        private List<XElement> mMatches;
        private CMatch mMatch;

        public CGameMode(CLayerParams param)
            : base(param)
        {
            GameModeId = (int)Data.Attribute("GameModeId");
            mMatches = Data.Elements("Match").ToList();
        }

        public int GameModeId { get; private set; }

        public int CurrentMatchIndex { get; private set; }

        public int MatchCount
        {
            get { return mMatches.Count; }
        }

        public virtual int UnlockedMatchCount
        {
            get { return MatchCount; }
        }

        public bool IsSplitScreen { get; protected set; }

        /// <summary>
        /// The stand-in has no network, so no match is online.
        /// </summary>
        public bool IsOnlineMatch
        {
            get { return false; }
        }

        public bool IsOnlineHost
        {
            get { return false; }
        }

        /// <summary>
        /// True once the match shows its results.
        /// </summary>
        public bool MatchFinished
        {
            get { return mMatch != null && mMatch.ShowsResults; }
        }

        public bool MatchObjectiveAchieved
        {
            get { return mMatch != null && mMatch.ObjectiveAchieved; }
        }

        protected virtual IFreeCamera FreeCamera
        {
            get { return null; }
        }

        public void SelectMatch(int index)
        {
            CurrentMatchIndex = index;
        }

        public void MoveToNextMatch()
        {
            CurrentMatchIndex++;
        }

        public CPlayer GetLocalPlayer(EControllerId controllerId)
        {
            return mMatch?.Players.FirstOrDefault(p => p.ControllerId == controllerId);
        }

        /// <summary>
        /// Shows the loading screen and creates the selected match, with a player for controller
        /// One, or for each active controller in split screen.
        /// </summary>
        protected void StartMatch()
        {
            XElement match = mMatches[CurrentMatchIndex];
            CMatchParams param = new CMatchParams
            {
                GameModeId = GameModeId,
                StageId = CurrentMatchIndex,
                Description = (string)match.Attribute("Description"),
                PlayerClass = (string)match.Attribute("PlayerClass"),
                PeriodSeconds = (double?)match.Attribute("PeriodSeconds") ?? 0.0,
                PublishScores = (bool)Data.Attribute("PublishScores"),
                Properties = new CPropertyParser(match.Element("Properties")),
                FreeCamera = FreeCamera as CCamera
            };
            for (int i = 0; i < (IsSplitScreen ? ControllerManager.ActiveControllersCount : 1); i++)
            {
                param.Controllers.Add(ControllerManager.GetActiveController(i).Id);
            }
            if (param.FreeCamera != null)
            {
                param.FreeCamera.Enabled = true;
            }
            LayerManager.OpenLayer("LoadingScreen", param.Description);
            mMatch = (CMatch)CReflectionHelper.Create((string)match.Attribute("MatchClass"), param);
        }

        /// <summary>
        /// Opens the pause menu while the match is played.
        /// </summary>
        protected void OnPause(TAction action, EControllerId controllerId)
        {
            if (mMatch != null && mMatch.IsPlaying)
            {
                LayerManager.OpenLayer("PauseMenu", this);
            }
        }

        public void PauseMatch(bool pause)
        {
            mMatch?.Pause(pause);
        }

        public void RestartMatch()
        {
            mMatch?.Restart();
        }

        /// <summary>
        /// Releases the match and its players.
        /// </summary>
        public virtual void QuitMatch(bool closingAllLayers)
        {
            if (mMatch != null)
            {
                mMatch.Release();
                mMatch = null;
            }
        }

        protected void OnCancelMatchSetup()
        {
            CloseThisLayer();
        }

        protected internal override void OnClose(bool closingAllLayers)
        {
            if (mMatch != null)
            {
                QuitMatch(closingAllLayers);
            }
            base.OnClose(closingAllLayers);
        }

        /// <summary>
        /// Runs the match; once its results dialog has closed, quits it.
        /// </summary>
        public override void Update(TTime elapsed)
        {
            base.Update(elapsed);
            if (mMatch != null)
            {
                mMatch.Update(elapsed);
                if (mMatch.ShowsResults && !LayerManager.IsOpen(LayerManager.GetLayer("MatchResultsDialog")))
                {
                    QuitMatch(false);
                }
            }
        }
    }
}
