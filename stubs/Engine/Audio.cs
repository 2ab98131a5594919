// Part of the stand-in for the game's engine (see README.md): sound, recorded instead of played.
using System.Collections.Generic;
using System.Globalization;

namespace Engine.Audio
{
    public interface IVoicePlayer
    {
        void Play(string sampleName);

        void Play(string sampleName, float pan);
    }
}

namespace Engine.Audio.API
{
    /// <summary>
    /// Records what is played, for the console screen, and where each listener is.
    /// </summary>
    public static class SoundPlayer
    {
        internal static List<string> Played = new List<string>();
        internal static Dictionary<int, TVector3> ListenerPositions = new Dictionary<int, TVector3>();

        internal static void Reset()
        {
            Played.Clear();
            ListenerPositions.Clear();
            MusicVolume = 8;
            SoundVolume = 8;
            VoiceVolume = 8;
        }

        public static int MusicVolume { get; set; }

        public static int SoundVolume { get; set; }

        public static int VoiceVolume { get; set; }

        public static void PlaySound(string name)
        {
            Played.Add(name);
        }

        /// <summary>
        /// Plays panned from -1 (left) to 1 (right).
        /// </summary>
        public static void PlaySound(string name, float pan)
        {
            Played.Add(name + " (pan " + pan.ToString(CultureInfo.InvariantCulture) + ")");
        }

        public static void UpdateListener(int index, TVector3 position, TVector3 lookAt)
        {
            ListenerPositions[index] = position;
        }
    }
}
