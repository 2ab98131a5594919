using System;
using Microsoft.Xna.Framework;
using Engine;
using Engine.Gui;
using Engine.Input;
using Engine.Games;

namespace NumbersGame
{
    /// <summary>
    /// Single player menu.
    /// </summary>
    public class CSinglePlayerMenu : CMenu
    {
        public CSinglePlayerMenu(CLayerParams param) 
            : base(param)
        {
        }

        /// <summary>
        /// Opens the layer and makes it visible.
        /// </summary>
        /// <param name="param">Parameters to use for configuring the layer.</param>
        protected override void OnOpen(object param)
        {
            // In the demo only Demo is shown and enabled. Classic, Letters, Challenge and Arcade
            // stay visible but disabled, and FullVersion explains why when Classic or Letters is
            // focused. The full version hides Demo.
            bool trial = CPlatform.IsDemoVersion;

            RegisterFocusCallback("Demo", OnDemoFocus);
            RegisterFocusCallback("Classic", OnClassicFocus);
            RegisterFocusCallback("Letters", OnLettersFocus);

            // Help panels start hidden and are shown only while their button has focus.
            HideWindow("DemoHelp", true);
            HideWindow("ClassicHelp", true);
            HideWindow("LettersHelp", true);
            HideWindow("FullVersion", true);

            HideWindow("Demo", !trial);
            EnableButton("Demo", trial);
            EnableButton("Classic", !trial);
            EnableButton("Letters", !trial);
            EnableButton("Challenge", !trial);
            EnableButton("Arcade", !trial);
            
            base.OnOpen(null);
        }

        /// <summary>
        /// Closes the layer and hides it.
        /// </summary>
        /// <param name="closingAllLayers">Whether or not a request to close all layers was issued.</param>
        protected override void OnClose(bool closingAllLayers)
        {
            RegisterFocusCallback("Demo", null);
            RegisterFocusCallback("Classic", null);
            RegisterFocusCallback("Letters", null);
            base.OnClose(closingAllLayers);
        }

        /// <summary>
        /// Callback when the focus is moved on or off this button.
        /// </summary>
        private void OnDemoFocus(bool gain)
        {
            HideWindow("DemoHelp", !gain);
        }

        /// <summary>
        /// Callback when the focus is moved on or off this button.
        /// </summary>
        private void OnClassicFocus(bool gain)
        {
            HideWindow("ClassicHelp", !gain);
            HideWindow("FullVersion", !gain || !CPlatform.IsDemoVersion);
        }

        /// <summary>
        /// Callback when the focus is moved on or off this button.
        /// </summary>
        private void OnLettersFocus(bool gain)
        {
            HideWindow("LettersHelp", !gain);
            HideWindow("FullVersion", !gain || !CPlatform.IsDemoVersion);
        }
    }
}
