using Microsoft.Xna.Framework;
using Engine;
using Engine.Gui;
using Engine.Input;
using Engine.Input.API;
using Engine.Games;
using Engine.Games.Sports;
using Engine.Graphics;

namespace NumbersGame
{
    /// <summary>
    /// Multiplayer split-screen challenge mode which is similar to single player
    /// with a few variations.
    /// </summary>
    public class CSplitScreenChallengeGameMode : CChallengeGameMode
    {
        public CSplitScreenChallengeGameMode(CLayerParams param) 
            : base(param)
        {
            ParentMenuName = "LocalMultiplayerMenu";
            // Set in the constructor so the base OnOpen already sees split screen and leaves the
            // profile's level progress alone.
            IsSplitScreen = true;
        }

        /// <summary>
        /// Opens the layer and makes it visible.
        /// </summary>
        /// <param name="param">Parameters to use for configuring the layer.</param>
        protected override void OnOpen(object param)
        {
            base.OnOpen(param);
            // Enabled after the base opens and disabled after the base closes, so multiple cameras
            // are allowed only while this mode is open.
            Engine.Graphics.API.CameraManager.AllowMultipleCameras = true;
        }

        /// <summary>
        /// Closes the layer and hides it.
        /// </summary>
        /// <param name="closingAllLayers">Whether or not a request to close all layers was issued.</param>
        protected override void OnClose(bool closingAllLayers)
        {
            base.OnClose(closingAllLayers);
            Engine.Graphics.API.CameraManager.AllowMultipleCameras = false;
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
            base.QuitMatch(closingAllLayers);
        }
    }
}
