// Part of the stand-in for the game's engine (see README.md): cameras, kept as plain values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Engine.Graphics
{
    public interface ICamera
    {
        TAngle FieldOfView { get; set; }
    }

    public interface IFreeCamera : ICamera
    {
        TVector3 Position { get; set; }

        TAngle3 Rotation { get; set; }

        bool Enabled { get; }

        TVector3 LookAtVector { get; }
    }

    internal class CCamera : IFreeCamera
    {
        internal int Player;

        public TAngle FieldOfView { get; set; } = new TAngle(45.0f, TAngle.EUnits.Degrees);

        public TVector3 Position { get; set; }

        public TAngle3 Rotation { get; set; }

        public bool Enabled { get; internal set; }

        /// <summary>
        /// The unit vector the camera looks along, from its yaw and pitch.
        /// </summary>
        public TVector3 LookAtVector
        {
            get
            {
                float yaw = Rotation.Yaw.Radians;
                float pitch = Rotation.Pitch.Radians;
                return new TVector3(MathF.Sin(yaw) * MathF.Cos(pitch), MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
            }
        }
    }
}

namespace Engine.Graphics.API
{
    public static class CameraManager
    {
        private static Dictionary<string, CCamera> sCameras = new Dictionary<string, CCamera>();

        internal static void Reset()
        {
            sCameras.Clear();
            AllowMultipleCameras = false;
        }

        internal static void Add(string name, int player)
        {
            sCameras[name] = new CCamera { Player = player };
        }

        public static bool AllowMultipleCameras { get; set; }

        public static ICamera GetCamera(string name)
        {
            CCamera camera;
            return sCameras.TryGetValue(name, out camera) ? camera : null;
        }

        public static T GetCamera<T>(string name) where T : class, ICamera
        {
            return GetCamera(name) as T;
        }

        public static void EnableCamera(string name, bool enable)
        {
            sCameras[name].Enabled = enable;
        }

        /// <summary>
        /// The names of the cameras of a local player (0 for player 1), in data order.
        /// </summary>
        public static CArray<string> GetPlayerCameras(int localPlayerIndex, bool splitScreen)
        {
            CArray<string> names = new CArray<string>();
            foreach (KeyValuePair<string, CCamera> camera in sCameras.Where(c => c.Value.Player == localPlayerIndex + 1))
            {
                names.Add(camera.Key);
            }
            return names;
        }
    }
}
