// Part of the stand-in for the game's engine (see README.md): the platform and its marketplace.
using Microsoft.Xna.Framework;

namespace Engine
{
    public static class CPlatform
    {
        public static bool IsPC
        {
            get { return true; }
        }

        /// <summary>
        /// The marketplace's answer. The stand-in marketplace takes no payment, so it answers
        /// unpaid; only a test sets the full version.
        /// </summary>
        public static bool IsDemoVersion { get; internal set; } = true;

        /// <summary>
        /// What the marketplace said, for the next screen.
        /// </summary>
        internal static string Notice;

        public static void ShowMarketplaceDialog(PlayerIndex playerIndex)
        {
            Notice = "Marketplace (stand-in) for " + playerIndex + ": no payment taken, the game stays in demo.";
        }
    }
}
