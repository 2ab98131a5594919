using System;
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Engine.Logic;
using Engine.Input;
using Engine.Games.Sports;
using Engine.Physics;

namespace NumbersGame
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Since the game classes are instantiated via reflection, add this assembly. The game framework code already exists
            // in a separate assembly.
            CReflectionHelper.AddCurrentAssembly();

            // During development let the exceptions cause the IDE to break. Once it's shipping it will handle them gracefully.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // With a debugger attached, exceptions are not caught, so execution breaks where
                // they are thrown.
                using (CSportsGame game = new CSportsGame("GameParams", "SportsGameParams"))
                {
                    game.Run();
                }
            }
            else
            {
                try
                {
                    using (CSportsGame game = new CSportsGame("GameParams", "SportsGameParams"))
                    {
                        game.Run();
                    }
                }
                catch (Exception e)
                {
                    // The physics simulator is reset before the handler runs its own game loop to
                    // show the error.
                    Engine.Physics.API.Simulator.Reset();
                    using (Engine.Games.CExceptionHandler game = new Engine.Games.CExceptionHandler(e, "fonts\\Debug"))
                    {
                        game.Run();
                    }
                }
            }
        }
    }
}
