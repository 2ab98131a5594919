// Part of the stand-in for the game's engine (see README.md): input actions and controllers.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Engine.Input
{
    /// <summary>
    /// Controllers One to Four, numbered as XNA's PlayerIndex.
    /// </summary>
    public enum EControllerId
    {
        One,
        Two,
        Three,
        Four
    }

    public interface IController
    {
        EControllerId Id { get; }

        PlayerIndex PlayerIndex { get; }

        string ProfileName { get; }

        bool CanPurchase { get; }
    }

    internal class CController : IController
    {
        public EControllerId Id { get; internal set; }

        public PlayerIndex PlayerIndex
        {
            get { return (PlayerIndex)Id; }
        }

        public string ProfileName
        {
            get { return "Player" + ((int)Id + 1); }
        }

        /// <summary>
        /// True on the stand-in; a test sets a controller that can't purchase.
        /// </summary>
        public bool CanPurchase { get; internal set; } = true;

        internal bool Active;
    }

    /// <summary>
    /// A key or button of a controller, and the callback it calls.
    /// </summary>
    public class TAction
    {
        public enum EDescriptor
        {
            KeyboardButton,
            GamePadButton,
            GamePadScale,
            GamePadScaleReleased,
            WindowsPhoneButton
        }

        public delegate void Callback(TAction action, EControllerId controllerId);

        internal EDescriptor Descriptor;
        internal Keys Key;
        internal Buttons Button;
        internal Callback Call;

        public TAction(EDescriptor descriptor, Keys key, Callback callback)
        {
            Descriptor = descriptor;
            Key = key;
            Call = callback;
        }

        public TAction(EDescriptor descriptor, Buttons button, Callback callback)
        {
            Descriptor = descriptor;
            Button = button;
            Call = callback;
        }

        /// <summary>
        /// The stick's position for a GamePadScale action.
        /// </summary>
        public TVector2 Analog { get; internal set; }

        internal bool Matches(EDescriptor descriptor, Keys key, Buttons button)
        {
            return Descriptor == descriptor && (descriptor == EDescriptor.KeyboardButton ? Key == key : Button == button);
        }
    }

    public class CActionGroup
    {
        internal List<TAction> Actions = new List<TAction>();

        public void AddAction(TAction action)
        {
            Actions.Add(action);
        }
    }
}

namespace Engine.Input.API
{
    using System.IO;
    using Engine.Games.Sports;

    public static class ControllerManager
    {
        private static CController[] sControllers;
        private static CCommonProfileData[] sProfiles;
        private static string sProfileClass;
        private static string sSaveFolder;

        internal static void Reset(string profileClass, string saveFolder)
        {
            sControllers = new CController[4];
            for (int i = 0; i < sControllers.Length; i++)
            {
                sControllers[i] = new CController { Id = (EControllerId)i };
            }
            sProfiles = new CCommonProfileData[4];
            sProfileClass = profileClass;
            sSaveFolder = saveFolder;
        }

        internal static CController GetController(EControllerId id)
        {
            return sControllers[(int)id];
        }

        /// <summary>
        /// The index-th active controller, by id; null when there are fewer.
        /// </summary>
        public static IController GetActiveController(int index)
        {
            foreach (CController controller in sControllers)
            {
                if (controller.Active && index-- == 0)
                {
                    return controller;
                }
            }
            return null;
        }

        public static int ActiveControllersCount
        {
            get
            {
                int count = 0;
                foreach (CController controller in sControllers)
                {
                    count += controller.Active ? 1 : 0;
                }
                return count;
            }
        }

        public static void EnableController(EControllerId id, bool enable)
        {
            sControllers[(int)id].Active = enable;
        }

        internal static string ProfilePath(string profileName)
        {
            return Path.Combine(sSaveFolder, profileName + ".sav");
        }

        /// <summary>
        /// The controller's profile, created on the first ask and loaded from its file where
        /// one exists.
        /// </summary>
        public static T GetProfileData<T>(EControllerId id) where T : CCommonProfileData
        {
            if (sProfiles[(int)id] == null)
            {
                string name = sControllers[(int)id].ProfileName;
                CCommonProfileData profile = (CCommonProfileData)CReflectionHelper.Create(sProfileClass, name);
                if (File.Exists(ProfilePath(name)))
                {
                    using (BinaryReader reader = new BinaryReader(File.OpenRead(ProfilePath(name))))
                    {
                        profile.LoadData(reader);
                    }
                }
                sProfiles[(int)id] = profile;
            }
            return sProfiles[(int)id] as T;
        }
    }
}
