using Microsoft.Xna.Framework;
using Engine;
using Engine.Gui;
using Engine.Input;
using Engine.Games;
using Engine.Games.Sports;

namespace NumbersGame
{
    /// <summary>
    /// Options.
    /// </summary>
    public class COptionsScreen : COptionsMenu
    {
        public COptionsScreen(CLayerParams param) 
            : base(param)
        {
        }

        /// <summary>
        /// Opens the layer and makes it visible.
        /// </summary>
        /// <param name="param">Parameters to use for configuring the layer.</param>
        protected override void OnOpen(object param)
        {
            // Spinner callbacks are registered before the base opens and cleared on close, so
            // volume changes are handled only while this screen is open.
            RegisterSpinnerCallback("MusicVolume", OnMusicVolumeChanged);
            RegisterSpinnerCallback("SoundVolume", OnSoundVolumeChanged);
            RegisterSpinnerCallback("VoiceVolume", OnVoiceVolumeChanged);
            base.OnOpen(param);
        }

        /// <summary>
        /// Closes the layer and hides it.
        /// </summary>
        /// <param name="closingAllLayers">Whether or not a request to close all layers was issued.</param>
        protected override void OnClose(bool closingAllLayers)
        {
            RegisterSpinnerCallback("MusicVolume", null);
            RegisterSpinnerCallback("SoundVolume", null);
            RegisterSpinnerCallback("VoiceVolume", null);
            base.OnClose(closingAllLayers);
        }
    }
}
