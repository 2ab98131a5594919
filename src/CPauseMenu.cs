using Microsoft.Xna.Framework;
using Engine;
using Engine.Gui;
using Engine.Input;
using Engine.Games.Sports;

namespace NumbersGame
{
    /// <summary>
    /// Pause menu.
    /// </summary>
    public class CPauseMenu : CMenu
    {
        IGameMode mGameMode;

        public CPauseMenu(CLayerParams param) 
            : base(param)
        {
            mGameMode = null;
        }

        /// <summary>
        /// Opens the layer and makes it visible.
        /// </summary>
        /// <param name="param">Parameters to use for configuring the layer.</param>
        protected override void OnOpen(object param)
        {
            // The parameter is used only if it is a game mode. Any other value, including null,
            // leaves the menu with no match to pause, restart or quit.
            mGameMode = param as IGameMode;
            if (mGameMode != null)
            {
                mGameMode.PauseMatch(true);
            }
            RegisterButtonCallback("Restart", OnRestart);
            RegisterButtonCallback("Quit", OnQuit);
            // Restart is offered offline and to the host of an online match, but never to an
            // online client.
            EnableButton("Restart", mGameMode == null || !mGameMode.IsOnlineMatch || mGameMode.IsOnlineHost);
            base.OnOpen(null);
        }

        /// <summary>
        /// Closes the layer and hides it.
        /// </summary>
        /// <param name="closingAllLayers">Whether or not a request to close all layers was issued.</param>
        protected override void OnClose(bool closingAllLayers)
        {
            // Clears the callbacks registered on open. The match is unpaused here, so every way of
            // closing the menu resumes it.
            RegisterButtonCallback("Restart", null);
            RegisterButtonCallback("Quit", null);
            if (mGameMode != null)
            {
                mGameMode.PauseMatch(false);
            }
            mGameMode = null;
            base.OnClose(closingAllLayers);
        }

        /// <summary>
        /// Callback when button is pressed: RESTART
        /// </summary>
        private void OnRestart()
        {
            if (mGameMode != null)
            {
                mGameMode.RestartMatch();
            }
            CloseThisLayer();
        }

        /// <summary>
        /// Callback when button is pressed: QUIT
        /// </summary>
        private void OnQuit()
        {
            if (mGameMode != null)
            {
                // Unpauses before quitting, so the quit runs on a match in the same unpaused state
                // that closing the menu would restore.
                mGameMode.PauseMatch(false);
                mGameMode.QuitMatch(false);
            }
            CloseThisLayer();
        }
    }
}
