// Part of the stand-in for the game's engine (see README.md): the engine's own screens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework.Input;
using Engine.Gui;
using Engine.Input;
using Engine.Input.API;
using Engine.Audio.API;
using Engine.Graphics;
using Engine.Graphics.API;
using Engine.Games.API;

namespace Engine.Games
{
    public class CLoadingScreen : CLayer
    {
        public CLoadingScreen(CLayerParams param)
            : base(param)
        {
        }
    }

    /// <summary>
    /// Shows an exception that ended the game.
    /// </summary>
    public class CExceptionHandler : IDisposable
    {
        private Exception mException;

        public CExceptionHandler(Exception exception, string fontName)
        {
            mException = exception;
        }

        public void Run()
        {
            Console.WriteLine("Error: " + mException.Message + " (" + mException.GetType().FullName + ")");
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The labels a player sees during a match.
    /// </summary>
    public class CPlayerDisplayLayer : CLayer
    {
        private Dictionary<string, TTime> mShowTimes = new Dictionary<string, TTime>();

        public CPlayerDisplayLayer(CLayerParams param)
            : base(param)
        {
        }

        public void SetIntegerLabel(string name, int value, bool animate)
        {
            ChangeLabelText(name, new StringBuilder(value.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Shows or hides a window; shown with a duration, it hides again once that has passed.
        /// </summary>
        public void ShowWindow(string name, bool show, TTime duration)
        {
            HideWindow(name, !show);
            mShowTimes.Remove(name);
            if (show && duration.Seconds > 0.0)
            {
                mShowTimes[name] = duration;
            }
        }

        public override void Update(TTime elapsed)
        {
            base.Update(elapsed);
            foreach (string name in mShowTimes.Keys.ToList())
            {
                mShowTimes[name] -= elapsed;
                if (mShowTimes[name].Seconds <= 0.0)
                {
                    ShowWindow(name, false, default(TTime));
                }
            }
        }
    }

    /// <summary>
    /// Volume spinners named MusicVolume, SoundVolume and VoiceVolume.
    /// </summary>
    public class COptionsMenu : CMenu
    {
        public COptionsMenu(CLayerParams param)
            : base(param)
        {
        }

        protected internal override void OnOpen(object param)
        {
            SetSpinnerValue("MusicVolume", SoundPlayer.MusicVolume);
            SetSpinnerValue("SoundVolume", SoundPlayer.SoundVolume);
            SetSpinnerValue("VoiceVolume", SoundPlayer.VoiceVolume);
            base.OnOpen(param);
        }

        protected void OnMusicVolumeChanged(int volume)
        {
            SoundPlayer.MusicVolume = volume;
        }

        protected void OnSoundVolumeChanged(int volume)
        {
            SoundPlayer.SoundVolume = volume;
        }

        protected void OnVoiceVolumeChanged(int volume)
        {
            SoundPlayer.VoiceVolume = volume;
        }
    }

    /// <summary>
    /// The score table of the game mode and stage in its data, in the labels Row1..RowN: local
    /// first, Y toggles the global one.
    /// </summary>
    public class CScoreBoardLayer : CLayer
    {
        private int mGameModeId;
        private int mStageId;
        private bool mShowingGlobal;
        private int mFirstRow;
        private TTime mSinceScroll;

        public CScoreBoardLayer(CLayerParams param)
            : base(param)
        {
            mGameModeId = (int)Data.Attribute("GameModeId");
            mStageId = (int)Data.Attribute("StageId");
            CActionGroup actions = new CActionGroup();
            actions.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Keys.Up, (a, c) => Scroll(-1)));
            actions.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Keys.Down, (a, c) => Scroll(1)));
            actions.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Keys.Y, OnYButtonPressed));
            actions.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Keys.Enter, OnAccept));
            actions.AddAction(new TAction(TAction.EDescriptor.GamePadButton, Buttons.DPadUp, (a, c) => Scroll(-1)));
            actions.AddAction(new TAction(TAction.EDescriptor.GamePadButton, Buttons.DPadDown, (a, c) => Scroll(1)));
            actions.AddAction(new TAction(TAction.EDescriptor.GamePadButton, Buttons.Y, OnYButtonPressed));
            actions.AddAction(new TAction(TAction.EDescriptor.GamePadButton, Buttons.A, OnAccept));
            AddInputActionGroup(actions);
        }

        public TTime ScrollingDelay { get; set; }

        /// <summary>
        /// Format of a row: {0} rank, {1} name, {2} score.
        /// </summary>
        public string ScoreDisplayFormat { get; set; }

        public string TimeDisplayFormat { get; set; }

        public string ScoreBoardDescriptionLabel { get; set; }

        private List<CLabel> Rows
        {
            get { return Windows.OfType<CLabel>().Where(w => w.Name.StartsWith("Row")).ToList(); }
        }

        protected internal override void OnOpen(object param)
        {
            base.OnOpen(param);
            ChangeLabelText(ScoreBoardDescriptionLabel, new StringBuilder((string)Data.Attribute("Description")));
            mShowingGlobal = true;
            ToggleLocalGlobal();
        }

        public override void Update(TTime elapsed)
        {
            base.Update(elapsed);
            mSinceScroll += elapsed;
        }

        protected void ToggleLocalGlobal()
        {
            mShowingGlobal = !mShowingGlobal;
            mFirstRow = 0;
            mSinceScroll = ScrollingDelay;
            ShowRows();
            UpdateTitle(mShowingGlobal);
        }

        private void Scroll(int step)
        {
            if (mSinceScroll.Seconds >= ScrollingDelay.Seconds)
            {
                int last = Math.Max(0, ScoreBoardManager.GetTable(mShowingGlobal, mGameModeId, mStageId).Count - Rows.Count);
                mSinceScroll = default(TTime);
                mFirstRow = Math.Clamp(mFirstRow + step, 0, last);
                ShowRows();
            }
        }

        private void ShowRows()
        {
            List<KeyValuePair<string, int>> table = ScoreBoardManager.GetTable(mShowingGlobal, mGameModeId, mStageId);
            List<CLabel> rows = Rows;
            for (int i = 0; i < rows.Count; i++)
            {
                int rank = mFirstRow + i;
                rows[i].Visible = rank < table.Count;
                if (rows[i].Visible)
                {
                    rows[i].Text = new StringBuilder(string.Format(ScoreDisplayFormat, rank + 1, table[rank].Key, table[rank].Value));
                }
            }
            ShowUpArrow(mFirstRow > 0);
            ShowDownArrow(mFirstRow + rows.Count < table.Count);
        }

        protected virtual void OnAccept(TAction action, EControllerId controllerId)
        {
        }

        protected virtual void OnYButtonPressed(TAction action, EControllerId controllerId)
        {
        }

        protected virtual void ShowUpArrow(bool show)
        {
        }

        protected virtual void ShowDownArrow(bool show)
        {
        }

        protected virtual void UpdateTitle(bool showingGlobal)
        {
        }
    }

    /// <summary>
    /// Where a second controller joins: A or Enter from an inactive controller makes it player
    /// 2, B from player 2 leaves, A from player 1 with two players goes on, B or Escape from
    /// player 1 goes back.
    /// </summary>
    public class CTwoPlayerLobby : CLayer
    {
        public CTwoPlayerLobby(CLayerParams param)
            : base(param)
        {
            CActionGroup actions = new CActionGroup();
            actions.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Keys.Enter, OnAccept));
            actions.AddAction(new TAction(TAction.EDescriptor.GamePadButton, Buttons.A, OnAccept));
            actions.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Keys.Escape, OnBack));
            actions.AddAction(new TAction(TAction.EDescriptor.GamePadButton, Buttons.B, OnBack));
            AddInputActionGroup(actions);
        }

        public string CameraName { get; set; }

        public TVector3 CameraPosition { get; set; }

        public TMatrix LeftAvatarTransform { get; set; }

        public TMatrix RightAvatarTransform { get; set; }

        protected internal override void OnOpen(object param)
        {
            base.OnOpen(param);
            CameraManager.GetCamera<IFreeCamera>(CameraName).Position = CameraPosition;
            CameraManager.EnableCamera(CameraName, true);
            ShowPlayers();
        }

        protected internal override void OnClose(bool closingAllLayers)
        {
            CameraManager.EnableCamera(CameraName, false);
            base.OnClose(closingAllLayers);
        }

        public override void Update(TTime elapsed)
        {
            base.Update(elapsed);
            ShowPlayers();
        }

        private void ShowPlayers()
        {
            UpdatePlayerName(ControllerManager.GetActiveController(0), true);
            UpdatePlayerName(ControllerManager.GetActiveController(1), false);
            ShowButtons(ControllerManager.ActiveControllersCount > 1);
        }

        private void OnAccept(TAction action, EControllerId controllerId)
        {
            if (!ControllerManager.GetController(controllerId).Active)
            {
                if (ControllerManager.ActiveControllersCount < 2)
                {
                    ControllerManager.EnableController(controllerId, true);
                    ShowPlayers();
                }
            }
            else if (ControllerManager.GetActiveController(0).Id == controllerId && ControllerManager.ActiveControllersCount > 1)
            {
                OpenGameModeLayer();
            }
        }

        private void OnBack(TAction action, EControllerId controllerId)
        {
            if (ControllerManager.GetActiveController(0).Id == controllerId)
            {
                CloseThisLayer();
                OpenParentMenu();
            }
            else if (ControllerManager.GetController(controllerId).Active)
            {
                ControllerManager.EnableController(controllerId, false);
                ShowPlayers();
            }
        }

        protected virtual void ShowButtons(bool player2Joined)
        {
        }

        protected virtual void OpenGameModeLayer()
        {
        }

        protected virtual void OpenParentMenu()
        {
        }

        protected virtual void UpdatePlayerName(IController controller, bool leftSide)
        {
        }
    }
}

namespace Engine.Games.API
{
    /// <summary>
    /// Score tables per game mode and stage, ranked by score. The global tables stand in for
    /// the online leaderboard service and, like the local ones, live in memory.
    /// </summary>
    public static class ScoreBoardManager
    {
        private static Dictionary<string, List<KeyValuePair<string, int>>> sTables = new Dictionary<string, List<KeyValuePair<string, int>>>();

        internal static void Reset()
        {
            sTables.Clear();
        }

        internal static List<KeyValuePair<string, int>> GetTable(bool global, int gameModeId, int stageId)
        {
            string key = (global ? "global " : "local ") + gameModeId + " " + stageId;
            if (!sTables.ContainsKey(key))
            {
                sTables[key] = new List<KeyValuePair<string, int>>();
            }
            return sTables[key];
        }

        private static void Insert(bool global, int gameModeId, int stageId, string name, int score)
        {
            List<KeyValuePair<string, int>> table = GetTable(global, gameModeId, stageId);
            int rank = table.FindIndex(entry => entry.Value < score);
            table.Insert(rank < 0 ? table.Count : rank, new KeyValuePair<string, int>(name, score));
        }

        public static void InsertLocalScore(int gameModeId, int stageId, string name, int score)
        {
            Insert(false, gameModeId, stageId, name, score);
        }

        public static void InsertGlobalScore(int gameModeId, int stageId, string name, int score)
        {
            Insert(true, gameModeId, stageId, name, score);
        }
    }
}
