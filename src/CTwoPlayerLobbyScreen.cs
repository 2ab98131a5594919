using System.Linq;
using System.Text;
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
    /// Lobby where the two local players join.
    /// </summary>
    public class CTwoPlayerLobbyScreen : CTwoPlayerLobby
    {
        public CTwoPlayerLobbyScreen(CLayerParams param) 
            : base(param)
        {
            // The camera sits 4 units back and 0.6 up. The two avatars are mirrored one unit to
            // either side of the origin.
            CameraName = "Lobby";
            CameraPosition = new TVector3(0.0f, 0.6f, -4.0f);
            LeftAvatarTransform = new TMatrix(new TVector3(1.0f, 0.0f, 0.0f));
            RightAvatarTransform = new TMatrix(new TVector3(-1.0f, 0.0f, 0.0f));
        }

        /// <summary>
        /// Opens the layer and makes it visible.
        /// </summary>
        /// <param name="param">Parameters to use for configuring the layer.</param>
        protected override void OnOpen(object param)
        {
            // Both name labels are cleared and hidden before the base opens, so no name from an
            // earlier session shows until a controller joins.
            UpdatePlayerName(null, true);
            UpdatePlayerName(null, false);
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
        /// Shows and hides the buttons at the bottom of the page. Each layer implements this appropriately.
        /// </summary>
        /// <param name="player2Joined">True if player 2 is joining, or false if only 1 is joining.</param>
        protected override void ShowButtons(bool player2Joined)
        {
            // With two players, Player1PressA and Player2PressB are shown. With one player, only
            // Player2PressA is shown.
            HideWindow("Player1PressA", !player2Joined);
            HideWindow("Player2PressA", player2Joined);
            HideWindow("Player2PressB", !player2Joined);
        }

        /// <summary>
        /// Opens the layer for the common part of the UI between the two players.
        /// </summary>
        protected override void OpenGameModeLayer()
        {
            Engine.Gui.API.LayerManager.OpenLayer("LocalMultiplayerMenu", null);
        }

        /// <summary>
        /// Opens the parent menu the last time the "B" button was hit.
        /// </summary>
        protected override void OpenParentMenu()
        {
            Engine.Gui.API.LayerManager.OpenLayer("MainMenu", null);
        }

        /// <summary>
        /// Updates the name of the player.
        /// </summary>
        /// <param name="controller">Controller to get the player name from.</param>
        /// <param name="leftSide">True if it is the player on the left side.</param>
        protected override void UpdatePlayerName(IController controller, bool leftSide)
        {
            string windowName = leftSide ? "Player1Name" : "Player2Name";
            // A null controller gives an empty name, which hides the label.
            string playerName = (controller != null) ? controller.ProfileName : "";
            ChangeLabelText(windowName, new StringBuilder(playerName));
            HideWindow(windowName, string.IsNullOrEmpty(playerName));
        }
    }
}
