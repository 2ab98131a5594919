// Part of the stand-in for the game's engine (see README.md): a player of a match, and its profile.
using System.IO;
using Engine.Audio;
using Engine.Gui.API;
using Engine.Input;
using Engine.Input.API;
using Engine.Logic;

namespace Engine.Games.Sports
{
    public enum EGameState
    {
        Playing,
        Finished
    }

    public class CPlayerParams
    {
        public int GameModeId { get; internal set; }

        /// <summary>
        /// The index of the match in its game mode.
        /// </summary>
        public int StageId { get; internal set; }

        public CPropertyParser CustomMatchProperties { get; internal set; }

        public int LocalIndex { get; internal set; }

        public EControllerId ControllerId { get; internal set; }

        public IVoicePlayer VoicePlayer { get; internal set; }

        public bool PublishScores { get; internal set; }
    }

    /// <summary>
    /// A local player, in the states Playing and Finished, with its display layer
    /// "PlayerDisplay(LocalIndex + 1)".
    /// </summary>
    public class CPlayer
    {
        private CStateMachine mStates = new CStateMachine();

        public CPlayer(CPlayerParams param)
        {
            PlayerParams = param;
            mStates.AddState(new TState((int)EGameState.Playing, OnEnterPlayingState, OnLoopPlayingState, OnLeavePlayingState));
            mStates.AddState(new TState((int)EGameState.Finished, OnEnterFinishedState, OnLoopFinishedState, OnLeaveFinishedState));
        }

        public CPlayerParams PlayerParams { get; private set; }

        public EControllerId ControllerId
        {
            get { return PlayerParams.ControllerId; }
        }

        public bool IsLocal
        {
            get { return true; }
        }

        public string Name
        {
            get { return ControllerManager.GetController(ControllerId).ProfileName; }
        }

        public CPlayerDisplayLayer Display { get; private set; }

        public bool IsPlaying
        {
            get { return mStates.CurrentStateId == (int)EGameState.Playing; }
        }

        public TTime Clock { get; protected set; }

        public TTime MatchDuration { get; protected set; }

        public int MatchScore { get; protected set; }

        internal void ChangeState(EGameState state)
        {
            mStates.ChangeState((int)state);
        }

        public virtual void Update(TTime elapsed)
        {
            mStates.Update(elapsed);
        }

        public virtual void Release()
        {
            EnableDisplay(false);
        }

        protected internal virtual void Restart()
        {
            ChangeState(EGameState.Playing);
        }

        protected internal virtual void InitCameras()
        {
        }

        protected internal virtual void EnableDisplay(bool enable)
        {
            string name = "PlayerDisplay" + (PlayerParams.LocalIndex + 1);
            if (enable)
            {
                Display = LayerManager.GetLayer(name) as CPlayerDisplayLayer;
                LayerManager.OpenLayer(name, null);
            }
            else if (Display != null)
            {
                LayerManager.CloseLayer(name);
                Display = null;
            }
        }

        protected internal virtual void OnPause(bool pause)
        {
        }

        protected internal virtual void OnEnterPlayingState()
        {
        }

        protected internal virtual int OnLoopPlayingState(TTime elapsed)
        {
            return (int)EGameState.Playing;
        }

        protected internal virtual void OnLeavePlayingState()
        {
        }

        protected internal virtual void OnPeriodTimerUpdate(TTime periodTimer)
        {
        }

        protected internal virtual void OnEnterFinishedState()
        {
        }

        protected internal virtual int OnLoopFinishedState(TTime elapsed)
        {
            return (int)EGameState.Finished;
        }

        protected internal virtual void OnLeaveFinishedState()
        {
        }

        protected internal virtual void StoreMatchResultInProfile(int matchIndex)
        {
        }

        protected internal virtual void SubmitScores()
        {
        }
    }

    /// <summary>
    /// A profile, saved to and loaded from SaveFolder/(profile name).sav.
    /// </summary>
    public abstract class CCommonProfileData
    {
        private string mUserName;

        protected CCommonProfileData(string userName)
        {
            mUserName = userName;
        }

        public void Save()
        {
            string path = ControllerManager.ProfilePath(mUserName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                SaveData(writer);
            }
        }

        protected internal abstract void SaveData(BinaryWriter writer);

        protected internal abstract void LoadData(BinaryReader reader);
    }
}
