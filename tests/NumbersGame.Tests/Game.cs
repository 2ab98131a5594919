using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Engine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace NumbersGame.Tests
{
    /// <summary>
    /// Runs the game as Program.cs starts it, in a new working folder, on scripted standard input:
    /// strings are lines, actions run when the script reaches them.
    /// </summary>
    public class Game : IDisposable
    {
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "NumbersGame.Tests." + Guid.NewGuid());
        private readonly string mOldFolder = Directory.GetCurrentDirectory();

        public Game()
        {
            Directory.CreateDirectory(mFolder);
            Directory.SetCurrentDirectory(mFolder);
            CMath.Random = new Random(1);
        }

        public void Dispose()
        {
            CPlatform.IsDemoVersion = true;
            Directory.SetCurrentDirectory(mOldFolder);
            Directory.Delete(mFolder, true);
        }

        /// <summary>
        /// All that the last run printed.
        /// </summary>
        public static string Output { get; private set; }

        /// <summary>
        /// The screens printed, the first one being the start.
        /// </summary>
        public static string[] Run(params object[] script)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new Script(script));
            Console.SetOut(output);
            try
            {
                typeof(CMainMenu).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            Output = output.ToString();
            return Regex.Split(Output, "^Time ", RegexOptions.Multiline).Skip(1).ToArray();
        }

        /// <summary>
        /// count slides, turning Up, Right, Down, Left.
        /// </summary>
        public static object[] Moves(int count)
        {
            string[] moves = { "Up", "Right", "Down", "Left" };
            return Enumerable.Range(0, count).Select(i => (object)moves[i % 4]).ToArray();
        }

        /// <summary>
        /// The board rows of a screen.
        /// </summary>
        public static string[] Board(string screen)
        {
            return screen.Split("[Board]\n")[1].Split('\n').Take(4).ToArray();
        }

        private class Script : TextReader
        {
            private Queue<object> mItems;

            public Script(object[] items)
            {
                mItems = new Queue<object>(items);
            }

            public override string ReadLine()
            {
                while (mItems.Count > 0 && mItems.Peek() is Action)
                {
                    ((Action)mItems.Dequeue())();
                }
                return mItems.Count > 0 ? (string)mItems.Dequeue() : null;
            }
        }
    }
}
