using Microsoft.Xna.Framework;
using Engine;
using Engine.Gui;
using Engine.Input;
using Engine.Games;

namespace NumbersGame
{
    /// <summary>
    /// Multiplayer menu.
    /// </summary>
    public class CLocalMultiplayerMenu : CMenu
    {
        public CLocalMultiplayerMenu(CLayerParams param) 
            : base(param)
        {
        }

        /// <summary>
        /// Opens the layer and makes it visible.
        /// </summary>
        /// <param name="param">Parameters to use for configuring the layer.</param>
        protected override void OnOpen(object param)
        {
            RegisterFocusCallback("Classic", OnClassicFocus);
            RegisterFocusCallback("Challenge", OnChallengeFocus);
            RegisterFocusCallback("Arcade", OnArcadeFocus);
            // All help panels start hidden. Each is shown only while its button has focus.
            HideWindow("ClassicHelp", true);
            HideWindow("ChallengeHelp", true);
            HideWindow("ArcadeHelp", true);
            HideWindow("FullVersion", true);
            // Challenge and Arcade are disabled in the demo. The FullVersion panel appears when
            // either one is focused, to explain why.
            EnableButton("Challenge", !CPlatform.IsDemoVersion);
            EnableButton("Arcade", !CPlatform.IsDemoVersion);
            base.OnOpen(null);
        }

        /// <summary>
        /// Closes the layer and hides it.
        /// </summary>
        /// <param name="closingAllLayers">Whether or not a request to close all layers was issued.</param>
        protected override void OnClose(bool closingAllLayers)
        {
            RegisterFocusCallback("Classic", null);
            RegisterFocusCallback("Challenge", null);
            RegisterFocusCallback("Arcade", null);            
            base.OnClose(closingAllLayers);
        }

        /// <summary>
        /// Invoked when a controller releases its control over this layer, which causes it to close.
        /// </summary>
        protected override void OnCancel(TAction action, EControllerId controllerId)
        {
            // Backing out of this menu disables the second active controller, so the lobby returns
            // with one player. Nothing is disabled when fewer than two controllers are active.
            if (Engine.Input.API.ControllerManager.ActiveControllersCount > 1)
            {
                IController controller = Engine.Input.API.ControllerManager.GetActiveController(1);
                if (controller != null)
                {
                    Engine.Input.API.ControllerManager.EnableController(controller.Id, false);
                }
            }
            base.OnCancel(action, controllerId);
        }

        /// <summary>
        /// Callback when the focus is moved on or off this button.
        /// </summary>
        private void OnClassicFocus(bool gain)
        {
            HideWindow("ClassicHelp", !gain);            
        }

        /// <summary>
        /// Callback when the focus is moved on or off this button.
        /// </summary>
        private void OnChallengeFocus(bool gain)
        {
            HideWindow("ChallengeHelp", !gain);
            // FullVersion is shown only while this button is focused and the game is the demo.
            HideWindow("FullVersion", !gain || !CPlatform.IsDemoVersion);
        }

        /// <summary>
        /// Callback when the focus is moved on or off this button.
        /// </summary>
        private void OnArcadeFocus(bool gain)
        {
            HideWindow("ArcadeHelp", !gain);
            HideWindow("FullVersion", !gain || !CPlatform.IsDemoVersion);
        }
    }
}
