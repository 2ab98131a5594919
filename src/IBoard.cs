/*
 * Board contract that the local player drives: it reads readiness, blocked state, score and
 * highest number each frame, forwards slide commands, and restarts the board between matches.
 * ETileType selects number or letter tiles in the board parameters.
 */
using Microsoft.Xna.Framework;
using Engine;
using Engine.Assets;
using Engine.Events;
using Engine.Gui;
using Engine.Audio;
using Engine.Transform;
using Engine.Input;
using Engine.Reflection;
using Engine.Rendering.Cameras;
using Engine.Rendering.Sprites;
using Engine.Profile;
using Engine.Vertices;
using Engine.World;


namespace NumbersGame
{
    public enum ETileType
    {
        Numbers,
        Letters
    }

    public interface IBoard
    {
        bool IsReady
        {
            get;
        }

        bool IsBlocked
        {
            get;
        }

        int Score{ get; }

        int HighestNumber { get; }

        void SlideUp();

        void SlideDown();

        void SlideLeft();

        void SlideRight();

        void Restart();
    }

}
