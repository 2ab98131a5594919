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
    /// Layer that displays the player's information during a match.
    /// </summary>
    public class CPlayerDisplay : CPlayerDisplayLayer
    {
        /// <summary>
        /// Adds no behaviour of its own. Open, close and update all pass straight to the base
        /// display layer, so any display logic specific to this game would go in these overrides.
        /// </summary>
        public CPlayerDisplay(CLayerParams param) 
            : base(param)
        {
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
    }
}
