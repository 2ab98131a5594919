using System;
using Microsoft.Xna.Framework;
using Engine;
using Engine.Gui;
using Engine.Input;
using Engine.Audio;
using Engine.Games;
using Engine.Games.Sports;
using Engine.Physics;
using Engine.Graphics;
using Engine.Graphics.Scenes;

namespace NumbersGame
{
    /// <summary>
    /// Single player classic mode.
    /// </summary>
    public class CClassicGameMode : CNumbersGameMode
    {
        public CClassicGameMode(CLayerParams param) 
            : base(param)
        {
            ParentMenuName = "SinglePlayerMenu";
        }

        /// <summary>
        /// Opens the layer and makes it visible.
        /// </summary>
        /// <param name="param">Parameters to use for configuring the layer.</param>
        protected override void OnOpen(object param)
        {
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
            // The finished state is read before the base quit. The profile is saved only after a
            // finished single-screen match; quitting early saves nothing.
            bool matchFinished = MatchFinished;
            base.QuitMatch(closingAllLayers);
            if (matchFinished && !IsSplitScreen)
            {
                CProfileData profile = GetProfileData();
                if (profile != null)
                {
                    profile.Save();
                }
            }
        }
    }
}
