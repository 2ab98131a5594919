using Microsoft.Xna.Framework;
using Engine;
using Engine.Graphics.Scenes;
using Engine.Audio;
using Engine.Games.Sports;
using Engine.Physics;

namespace NumbersGame
{
    /// <summary>
    /// Plays voice samples through the sound player.
    /// </summary>
    public class CVoicePlayer : IVoicePlayer
    {
        public CVoicePlayer()
        {
        }

        /// <summary>
        /// Plays the specified sample.
        /// </summary>
        /// <param name="sampleName">The name of the sample to play.</param>
        public void Play(string sampleName)
        {
            // Both overloads forward directly to the shared sound player and add no handling of
            // their own.
            Engine.Audio.API.SoundPlayer.PlaySound(sampleName);
        }

        /// <summary>
        /// Plays the specified sample at a panned location.
        /// </summary>
        /// <param name="sampleName">The name of the sample to play.</param>
        /// <param name="pan">Position to play the sample, -1 to 1, where -1 is 100% left, 0 is center, and 1 is 100% right.</param>
        public void Play(string sampleName, float pan)
        {
            // Pan is passed through unchanged, so the -1 to 1 range is the caller's to keep.
            Engine.Audio.API.SoundPlayer.PlaySound(sampleName, pan);
        }
    }
}
