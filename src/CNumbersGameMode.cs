using System.Linq;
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
    /// Game mode.
    /// </summary>
    public class CNumbersGameMode : CGameMode
    {
        /// <summary>
        /// Stick deflection along the slide axis must exceed 0.6 before a slide counts. For
        /// example, Y = 0.5 does nothing and Y = 0.7 slides up.
        /// </summary>
        const float mDeadZone = 0.6f;
        /// <summary>
        /// True until an analog slide fires. It is then cleared and set again only when the stick
        /// is released, so a held stick gives one slide instead of one per update. The flag is
        /// shared by all controllers.
        /// </summary>
        bool mStickReleased;

        /// <summary>
        /// Name of the layer to go back to after the match ends or is paused.
        /// </summary>
        protected string ParentMenuName { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CNumbersGameMode(CLayerParams param) 
            : base(param)
        {
            // Input actions are registered only when the layer captures input.
            if (CaptureInput)
            {
                AddInputActionGroup(CreatePlayerInputGroup());
            }
            mStickReleased = true;
        }

        /// <summary>
        /// Returns the profile data for the player.
        /// </summary>
        protected CProfileData GetProfileData()
        {
            // Profile data always comes from controller index 0, so in split screen it is the
            // first player's profile.
            return Engine.Input.API.ControllerManager.GetProfileData<CProfileData>(0);
        }

        /// <summary>
        /// Opens the layer and makes it visible.
        /// </summary>
        /// <param name="param">Parameters to use for configuring the layer.</param>
        protected override void OnOpen(object param)
        {
            // The base opens before the match starts. The stick flag is reset afterwards, so a
            // stick still held when the last match ended cannot block the first move.
            base.OnOpen(param);
            StartMatch();
            mStickReleased = true;
        }

        /// <summary>
        /// Closes the layer and hides it.
        /// </summary>
        /// <param name="closingAllLayers">Whether or not a request to close all layers was issued.</param>
        protected override void OnClose(bool closingAllLayers)
        {
            base.OnClose(closingAllLayers);
            // When every layer is being closed, the parent menu is not reopened.
            if (!closingAllLayers)
            {
                Engine.Gui.API.LayerManager.OpenLayer(ParentMenuName, null);
            }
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
            OnCancelMatchSetup();
        }

        /// <summary>
        /// Camera used to view the level from the outside.
        /// </summary>
        protected override IFreeCamera FreeCamera
        {
            get
            {
                return Engine.Graphics.API.CameraManager.GetCamera<IFreeCamera>("Free");
            }
        }

        /// <summary>
        /// Creates an input group that is used to control the player.
        /// </summary>
        /// <returns>The input group object.</returns>
        private CActionGroup CreatePlayerInputGroup()
        {
            CActionGroup players = new CActionGroup();

            // Keyboard bindings exist only on PC. Gamepad and phone bindings are added on every
            // platform.
            if (CPlatform.IsPC)
            {
                players.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Microsoft.Xna.Framework.Input.Keys.Up, OnSlideUpDigital));
                players.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Microsoft.Xna.Framework.Input.Keys.Down, OnSlideDownDigital));
                players.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Microsoft.Xna.Framework.Input.Keys.Left, OnSlideLeftDigital));
                players.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Microsoft.Xna.Framework.Input.Keys.Right, OnSlideRightDigital));
                players.AddAction(new TAction(TAction.EDescriptor.KeyboardButton, Microsoft.Xna.Framework.Input.Keys.Escape, OnPause));
            }

            TAction.EDescriptor xbox = TAction.EDescriptor.GamePadButton;
            TAction.EDescriptor xboxScale = TAction.EDescriptor.GamePadScale;
            TAction.EDescriptor win = TAction.EDescriptor.WindowsPhoneButton;

            players.AddAction(new TAction(xboxScale, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickUp, OnSlideUpAnalog));
            players.AddAction(new TAction(xboxScale, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickDown, OnSlideDownAnalog));
            players.AddAction(new TAction(xboxScale, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickLeft, OnSlideLeftAnalog));
            players.AddAction(new TAction(xboxScale, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickRight, OnSlideRightAnalog));
            // A release in any direction re-arms the stick.
            players.AddAction(new TAction(TAction.EDescriptor.GamePadScaleReleased, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickUp, OnStickReleased));
            players.AddAction(new TAction(TAction.EDescriptor.GamePadScaleReleased, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickDown, OnStickReleased));
            players.AddAction(new TAction(TAction.EDescriptor.GamePadScaleReleased, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickLeft, OnStickReleased));
            players.AddAction(new TAction(TAction.EDescriptor.GamePadScaleReleased, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickRight, OnStickReleased));                        
            players.AddAction(new TAction(xbox, Microsoft.Xna.Framework.Input.Buttons.DPadUp, OnSlideUpDigital));
            players.AddAction(new TAction(xbox, Microsoft.Xna.Framework.Input.Buttons.DPadDown, OnSlideDownDigital));
            players.AddAction(new TAction(xbox, Microsoft.Xna.Framework.Input.Buttons.DPadLeft, OnSlideLeftDigital));
            players.AddAction(new TAction(xbox, Microsoft.Xna.Framework.Input.Buttons.DPadRight, OnSlideRightDigital));
            players.AddAction(new TAction(xbox, Microsoft.Xna.Framework.Input.Buttons.Start, OnPause));

            players.AddAction(new TAction(win, Microsoft.Xna.Framework.Input.Buttons.A, OnPause));

            return players;
        }

        /// <summary>
        /// Analog controlled pressed either up or down at least as hard as left or right.
        /// </summary>
        /// <param name="analog">The X-Y position of the analog.</param>
        /// <returns>True if Y is greater than or equal to X, or false if not.</returns>
        private bool AnalogYGreaterThanX(TVector2 analog)
        {
            // Ties go to the vertical axis, because this check uses >= and the X check uses >. An
            // exact diagonal such as (0.8, 0.8) counts as up or down, never left or right.
            return CMath.Abs(analog.Y) >= CMath.Abs(analog.X);
        }

        /// <summary>
        /// Analog controlled pressed either left or right harder than up or down.
        /// </summary>
        /// <param name="analog">The X-Y position of the analog.</param>
        /// <returns>True if X greater than Y, or false if not.</returns>
        private bool AnalogXGreaterThanY(TVector2 analog)
        {
            return CMath.Abs(analog.X) > CMath.Abs(analog.Y);
        }

        /// <summary>
        /// Callback invoked when the attached controller presses or releases the button for this action.
        /// </summary>
        /// <param name="action">Information about the action.</param>
        /// <param name="controllerId">The ID of the controller.</param>
        private void OnStickReleased(TAction action, EControllerId controllerId)
        {
            mStickReleased = true;
        }

        /// <summary>
        /// Callback invoked when the attached controller presses or releases the button for this action.
        /// </summary>
        /// <param name="action">Information about the action.</param>
        /// <param name="controllerId">The ID of the controller.</param>
        private void OnSlideUpDigital(TAction action, EControllerId controllerId)
        {
            // Digital slides ignore the stick flag, so every press slides. Input from a controller
            // with no playing local player is dropped.
            CLocalPlayer player = GetLocalPlayer(controllerId) as CLocalPlayer;
            if (player != null && player.IsPlaying)
            {
                player.SlideBoardUp();
            }
        }

        /// <summary>
        /// Callback invoked when the attached controller presses or releases the button for this action.
        /// </summary>
        /// <param name="action">Information about the action.</param>
        /// <param name="controllerId">The ID of the controller.</param>
        private void OnSlideDownDigital(TAction action, EControllerId controllerId)
        {
            CLocalPlayer player = GetLocalPlayer(controllerId) as CLocalPlayer;
            if (player != null && player.IsPlaying)
            {
                player.SlideBoardDown();
            }
        }

        /// <summary>
        /// Callback invoked when the attached controller presses or releases the button for this action.
        /// </summary>
        /// <param name="action">Information about the action.</param>
        /// <param name="controllerId">The ID of the controller.</param>
        private void OnSlideLeftDigital(TAction action, EControllerId controllerId)
        {
            CLocalPlayer player = GetLocalPlayer(controllerId) as CLocalPlayer;
            if (player != null && player.IsPlaying)
            {
                player.SlideBoardLeft();
            }
        }

        /// <summary>
        /// Callback invoked when the attached controller presses or releases the button for this action.
        /// </summary>
        /// <param name="action">Information about the action.</param>
        /// <param name="controllerId">The ID of the controller.</param>
        private void OnSlideRightDigital(TAction action, EControllerId controllerId)
        {
            CLocalPlayer player = GetLocalPlayer(controllerId) as CLocalPlayer;
            if (player != null && player.IsPlaying)
            {
                player.SlideBoardRight();
            }
        }

        /// <summary>
        /// Callback invoked when the attached controller presses or releases the button for this action.
        /// </summary>
        /// <param name="action">Information about the action.</param>
        /// <param name="controllerId">The ID of the controller.</param>
        private void OnSlideUpAnalog(TAction action, EControllerId controllerId)
        {
            CLocalPlayer player = GetLocalPlayer(controllerId) as CLocalPlayer;
            // Counts as dead zone unless Y exceeds 0.6 and the vertical axis dominates. For
            // example, (0.3, 0.9) slides up but (0.9, 0.7) does not.
            bool inDeadZone = (action.Analog.Y <= mDeadZone || AnalogXGreaterThanY(action.Analog));
            if (player != null && player.IsPlaying && mStickReleased && !inDeadZone)
            {
                mStickReleased = false;
                player.SlideBoardUp();
            }
        }

        /// <summary>
        /// Callback invoked when the attached controller presses or releases the button for this action.
        /// </summary>
        /// <param name="action">Information about the action.</param>
        /// <param name="controllerId">The ID of the controller.</param>
        private void OnSlideDownAnalog(TAction action, EControllerId controllerId)
        {
            CLocalPlayer player = GetLocalPlayer(controllerId) as CLocalPlayer;
            // Mirror of the up case: Y must be below -0.6 and the vertical axis must dominate.
            bool inDeadZone = (action.Analog.Y >= -mDeadZone || AnalogXGreaterThanY(action.Analog));
            if (player != null && player.IsPlaying && mStickReleased && !inDeadZone)
            {
                mStickReleased = false;
                player.SlideBoardDown();
            }
        }

        /// <summary>
        /// Callback invoked when the attached controller presses or releases the button for this action.
        /// </summary>
        /// <param name="action">Information about the action.</param>
        /// <param name="controllerId">The ID of the controller.</param>
        private void OnSlideLeftAnalog(TAction action, EControllerId controllerId)
        {
            CLocalPlayer player = GetLocalPlayer(controllerId) as CLocalPlayer;
            // X must be below -0.6 and strictly dominate Y. An exact diagonal never slides left.
            bool inDeadZone = (action.Analog.X >= -mDeadZone || AnalogYGreaterThanX(action.Analog));
            if (player != null && player.IsPlaying && mStickReleased && !inDeadZone)
            {
                mStickReleased = false;
                player.SlideBoardLeft();
            }
        }

        /// <summary>
        /// Callback invoked when the attached controller presses or releases the button for this action.
        /// </summary>
        /// <param name="action">Information about the action.</param>
        /// <param name="controllerId">The ID of the controller.</param>
        private void OnSlideRightAnalog(TAction action, EControllerId controllerId)
        {
            CLocalPlayer player = GetLocalPlayer(controllerId) as CLocalPlayer;
            // X must exceed 0.6 and strictly dominate Y.
            bool inDeadZone = (action.Analog.X <= mDeadZone || AnalogYGreaterThanX(action.Analog));
            if (player != null && player.IsPlaying && mStickReleased && !inDeadZone)
            {
                mStickReleased = false;
                player.SlideBoardRight();
            }
        }
    }
}
