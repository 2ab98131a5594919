/*
 * Game mode ids compared against GameModeId; split-screen variants are 4–6.
 */
namespace NumbersGame
{
    public enum EGameMode
    {
        Classic = 1,
        Challenge = 2,
        Arcade = 3,
        SplitScreenClassic = 4,
        SplitScreenChallenge = 5,
        SplitScreenArcade = 6
    }
}
