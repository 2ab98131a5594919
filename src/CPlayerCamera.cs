using Engine;
using Engine.Logic;
using Engine.Gui;
using Engine.Physics;
using Engine.Graphics;
using Engine.Games;

namespace NumbersGame
{
    /// <summary>
    /// Represents the camera that views the player.
    /// </summary>
    public class CPlayerCamera : CEntity
    {
        /// <summary>
        /// Camera names for this local player. Index 0 is always the one positioned, zoomed and
        /// read by Position and Rotation. mCurrentCamera only chooses which camera is enabled and
        /// drives the audio listener.
        /// </summary>
        CArray<string> mCameras;
        int mCurrentCamera;
        TAngle mDefaultFOV;
        int mListenerIndex;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="entityId">Unique ID of the entity.</param>
        /// <param name="localPlayerIndex">Local player index (for split-screen).</param>
        /// <param name="splitScreen">True if the game is running in split-screen mode.</param>
        public CPlayerCamera(int entityId, int localPlayerIndex, bool splitScreen)
            : base(entityId)
        {
            mCameras = Engine.Graphics.API.CameraManager.GetPlayerCameras(localPlayerIndex, splitScreen);
            mCurrentCamera = 0;
            // 45 degrees applies only until Activate first runs, which replaces it with the
            // camera's own field of view.
            mDefaultFOV = new TAngle(45.0f, TAngle.EUnits.Degrees);
            mListenerIndex = localPlayerIndex;
            ZoomEnabled = true;
        }

        /// <summary>
        /// Angle of the camera relative to the horizontal.
        /// </summary>
        public TAngle Pitch { get; set; }

        /// <summary>
        /// Specifies whether or not the camera should be allowed to zoom.
        /// </summary>
        public bool ZoomEnabled { get; set; }

        /// <summary>
        /// Activates the camera.
        /// </summary>
        /// <param name="firstTime">True if the camera is being activated for the first time.</param>
        /// <param name="position">Initial position of the camera.</param>
        /// <param name="direction">Initial direction of the camera.</param>
        public void Activate(bool firstTime, TVector3 position, TVector3 direction)
        {
            int index = 0;
            if (mCameras.ValidIndex(index))
            {
                string cameraName = mCameras.Get(index);
                if (firstTime)
                {
                    Engine.Graphics.API.CameraManager.EnableCamera(cameraName, true);
                }

                IFreeCamera camera = Engine.Graphics.API.CameraManager.GetCamera<IFreeCamera>(cameraName);
                if (camera != null)
                {
                    camera.Position = position;
                    // Yaw comes from the direction in the XZ plane and pitch from Pitch. Roll is
                    // always zero.
                    camera.Rotation = new TAngle3(direction.AngleXZ, Pitch, TAngle.Zero);
                    if (firstTime)
                    {
                        mDefaultFOV = camera.FieldOfView;
                    }
                }
            }
        }

        /// <summary>
        /// Scales the field of view of the camera by the given factor.
        /// </summary>
        public void Zoom(float factor)
        {
            int index = 0;
            if (ZoomEnabled && mCameras.ValidIndex(index))
            {
                string cameraName = mCameras.Get(index);
                ICamera camera = Engine.Graphics.API.CameraManager.GetCamera(cameraName);
                if (camera != null)
                {
                    // Scales the default field of view, not the current one, so repeated calls do
                    // not compound. A factor of 0.5 on 45 degrees gives 22.5.
                    camera.FieldOfView = mDefaultFOV.GetScaled(factor);
                }
            }
        }

        /// <summary>
        /// Updates the logic in the entity.
        /// </summary>
        /// <param name="elapsed">Elapsed time since last called.</param>
        public override void Update(TTime elapsed)
        {
            base.Update(elapsed);
            if (mCameras.ValidIndex(mCurrentCamera))
            {
                string cameraName = mCameras.Get(mCurrentCamera);
                IFreeCamera camera = Engine.Graphics.API.CameraManager.GetCamera<IFreeCamera>(cameraName);
                if (camera != null && camera.Enabled)
                {
                    // The listener follows the current camera only while it exists and is enabled.
                    // Otherwise the listener is left where it was.
                    Engine.Audio.API.SoundPlayer.UpdateListener(mListenerIndex, camera.Position, camera.LookAtVector);
                }
            }
        }

        /// <summary>
        /// Position of the camera.
        /// </summary>
        public TVector3 Position
        {
            get
            {
                TVector3 pos;
                // The default is returned when there is no camera at index 0.
                pos = default(TVector3);

                int index = 0;
                if (mCameras.ValidIndex(index))
                {
                    string cameraName = mCameras.Get(index);
                    IFreeCamera camera = Engine.Graphics.API.CameraManager.GetCamera<IFreeCamera>(cameraName);
                    if (camera != null)
                    {
                        pos = camera.Position;
                    }
                }
                return pos;
            }
        }

        /// <summary>
        /// The rotation of the camera.
        /// </summary>
        public TAngle3 Rotation
        {
            get
            {
                TAngle3 rotation;
                rotation = default(TAngle3);

                int index = 0;
                if (mCameras.ValidIndex(index))
                {
                    string cameraName = mCameras.Get(index);
                    IFreeCamera camera = Engine.Graphics.API.CameraManager.GetCamera<IFreeCamera>(cameraName);
                    if (camera != null)
                    {
                        rotation = camera.Rotation;
                    }
                }
                return rotation;
            }
        }

        /// <summary>
        /// Changes the viewpoint of the camera.
        /// </summary>
        public void Change()
        {
            if (mCameras.ValidIndex(mCurrentCamera))
            {
                string cameraName = mCameras.Get(mCurrentCamera);
                Engine.Graphics.API.CameraManager.EnableCamera(cameraName, false);
                // Wraps from the last camera to the first; with 3 cameras, index 2 goes to 0. The
                // zero-time Update moves the listener to the new camera at once.
                mCurrentCamera = (mCurrentCamera + 1) % mCameras.Size;
                cameraName = mCameras.Get(mCurrentCamera);
                Engine.Graphics.API.CameraManager.EnableCamera(cameraName, true);
                Update(default(TTime));
            }
        }

        /// <summary>
        /// Smoothly transitions the position/direction between two source/destination pairs.
        /// </summary>
        public void Interpolate(TVector3 sourcePosition, TVector3 sourceDirection, TVector3 destPosition, TVector3 destDirection, float factor)
        {
            int index = 0;
            if (mCameras.ValidIndex(index))
            {
                string cameraName = mCameras.Get(index);
                IFreeCamera camera = Engine.Graphics.API.CameraManager.GetCamera<IFreeCamera>(cameraName);
                if (camera != null)
                {
                    // A factor of 0 gives the source and 1 gives the destination. Only yaw is
                    // interpolated; pitch stays at Pitch.
                    camera.Position = sourcePosition.Lerp(destPosition, factor);
                    TAngle direction = TAngle.Lerp(sourceDirection.AngleXZ, destDirection.AngleXZ, factor);
                    camera.Rotation = new TAngle3(direction, Pitch, TAngle.Zero);
                }
            }
        }
    }
}
