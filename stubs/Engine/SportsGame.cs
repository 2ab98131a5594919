// Part of the stand-in for the game's engine (see README.md): the game, its data and its console.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Input;
using Engine.Audio;
using Engine.Audio.API;
using Engine.Games.API;
using Engine.Graphics.API;
using Engine.Gui;
using Engine.Gui.API;
using Engine.Input;
using Engine.Input.API;

namespace Engine.Games.Sports
{
    /// <summary>
    /// Loads Content/GameParams and SportsGameParams, creates their layers, then runs console
    /// commands in place of the screen and pad.
    /// </summary>
    public class CSportsGame : IDisposable
    {
        private static readonly TTime sFrame = TTime.FromSeconds(1.0 / 60.0);

        private string mFirstLayer;
        private TTime mGameTime;
        private TVector2[] mSticks = new TVector2[4];

        internal static IVoicePlayer VoicePlayer;

        public CSportsGame(string gameParams, string sportsGameParams)
        {
            LayerManager.Reset();
            SoundPlayer.Reset();
            CameraManager.Reset();
            ScoreBoardManager.Reset();

            XElement game = Load(gameParams);
            XElement sports = Load(sportsGameParams);
            ControllerManager.Reset((string)sports.Attribute("ProfileDataClass"), (string)sports.Attribute("SaveFolder"));
            foreach (XElement camera in game.Elements("Camera"))
            {
                CameraManager.Add((string)camera.Attribute("Name"), (int?)camera.Attribute("Player") ?? 0);
            }
            foreach (XElement layer in game.Elements("Layer"))
            {
                CLayerParams param = new CLayerParams
                {
                    Name = (string)layer.Attribute("Name"),
                    CaptureInput = (bool)layer.Attribute("CaptureInput"),
                    Layout = layer,
                    Data = sports.Elements().FirstOrDefault(e => (string)e.Attribute("Layer") == (string)layer.Attribute("Name"))
                };
                LayerManager.Add((CLayer)CReflectionHelper.Create((string)layer.Attribute("Class"), param));
            }
            mFirstLayer = (string)game.Attribute("FirstLayer");
            VoicePlayer = (IVoicePlayer)CReflectionHelper.Create((string)sports.Attribute("VoicePlayerClass"));
            ControllerManager.EnableController(EControllerId.One, true);
        }

        private static XElement Load(string name)
        {
            return XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Content", name + ".xml")).Root;
        }

        /// <summary>
        /// Opens the first layer, then runs one command a line of standard input until its end,
        /// "exit", or no layer is left open.
        /// </summary>
        public void Run()
        {
            LayerManager.OpenLayer(mFirstLayer, null);
            PrintScreen();
            string line;
            while (LayerManager.OpenLayers.Length > 0 && (line = Console.In.ReadLine()) != null && line.Trim() != "exit")
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0)
                {
                    RunCommand(words);
                    PrintScreen();
                }
            }
        }

        private void RunCommand(string[] words)
        {
            Keys key;
            Buttons button;
            if (words[0] == "wait" && words.Length == 2)
            {
                RunFor(double.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            }
            else if (words[0] == "pad" && words.Length == 3 && Enum.TryParse(words[2], out button))
            {
                Input(TAction.EDescriptor.GamePadButton, default(Keys), button, ControllerOf(words[1]), default(TVector2));
            }
            else if (words[0] == "stick" && words.Length == 4)
            {
                MoveStick(ControllerOf(words[1]), new TVector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
            }
            else if (words[0] == "phone" && words.Length == 2 && Enum.TryParse(words[1], out button))
            {
                Input(TAction.EDescriptor.WindowsPhoneButton, default(Keys), button, EControllerId.One, default(TVector2));
            }
            else if (words.Length == 1 && Enum.TryParse(words[0], out key))
            {
                Input(TAction.EDescriptor.KeyboardButton, key, default(Buttons), EControllerId.One, default(TVector2));
            }
            else
            {
                Console.WriteLine("Unknown command: " + string.Join(" ", words));
                return;
            }
            RunFor(0.5);
        }

        private static EControllerId ControllerOf(string number)
        {
            return (EControllerId)(int.Parse(number) - 1);
        }

        /// <summary>
        /// A scale action for each stick direction past zero, a released one for each that no
        /// longer is.
        /// </summary>
        private void MoveStick(EControllerId controllerId, TVector2 position)
        {
            TVector2 old = mSticks[(int)controllerId];
            mSticks[(int)controllerId] = position;
            Buttons[] directions = { Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown, Buttons.LeftThumbstickRight, Buttons.LeftThumbstickLeft };
            float[] was = { old.Y, -old.Y, old.X, -old.X };
            float[] now = { position.Y, -position.Y, position.X, -position.X };
            for (int i = 0; i < directions.Length; i++)
            {
                if (now[i] > 0.0f)
                {
                    Input(TAction.EDescriptor.GamePadScale, default(Keys), directions[i], controllerId, position);
                }
                else if (was[i] > 0.0f)
                {
                    Input(TAction.EDescriptor.GamePadScaleReleased, default(Keys), directions[i], controllerId, position);
                }
            }
        }

        private static void Input(TAction.EDescriptor descriptor, Keys key, Buttons button, EControllerId controllerId, TVector2 analog)
        {
            LayerManager.InputLayer?.HandleInput(descriptor, key, button, controllerId, analog);
        }

        /// <summary>
        /// Runs the game in frames of 1/60 s, each updating every open layer, oldest first.
        /// </summary>
        private void RunFor(double seconds)
        {
            for (int frame = (int)Math.Round(seconds * 60.0); frame > 0; frame--)
            {
                mGameTime += sFrame;
                foreach (CLayer layer in LayerManager.OpenLayers)
                {
                    if (LayerManager.IsOpen(layer))
                    {
                        layer.Update(sFrame);
                    }
                }
            }
        }

        private void PrintScreen()
        {
            Console.WriteLine("Time " + mGameTime.Seconds.ToString("F1", CultureInfo.InvariantCulture) + " s");
            foreach (CLayer layer in LayerManager.OpenLayers)
            {
                Console.Write(layer.ScreenText());
            }
            if (CPlatform.Notice != null)
            {
                Console.WriteLine(CPlatform.Notice);
                CPlatform.Notice = null;
            }
            if (SoundPlayer.Played.Count > 0)
            {
                Console.WriteLine("Sounds: " + string.Join(", ", SoundPlayer.Played));
                SoundPlayer.Played.Clear();
            }
        }

        public void Dispose()
        {
        }
    }
}
