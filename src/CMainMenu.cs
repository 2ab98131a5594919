/*
 * Main menu with an Unlock button for buying the full version. Pressing it on a controller that
 * can purchase opens the platform marketplace and starts polling. About every half second, Update
 * checks whether the demo flag has cleared; once it has, the button is hidden, polling stops,
 * focus is reset and a confirmation dialog opens. Controllers that cannot purchase get a
 * not-allowed dialog instead.
 */
using System;
using Microsoft.Xna.Framework;
using Engine;
using Engine.Input;
using Engine.Gui;
using Engine.Assets;
using Engine.Events;
using Engine.Audio;
using Engine.Transform;
using Engine.Profile;
using String = Engine.String;

namespace NumbersGame
{
    public class CMainMenu : CMenu
    {
        private bool mCheckPurchase = false;
        private TTime mPurchaseTimer;
        
        public CMainMenu(CLayerParams param): 
            base(param)
        {
            mPurchaseTimer = default(TTime);
        }

        protected override void OnOpen(object param)
        {
            RegisterButtonCallback("Unlock", this.OnUnlock);

            // The button is visible only in the demo version.
            HideWindow("Unlock", !CPlatform.IsDemoVersion);

            // No purchase
            mCheckPurchase = false;
            mPurchaseTimer.Clear();

            base.OnOpen(null);
        }

        protected override void OnClose(bool closingAllLayers)
        {
            // On close the callback is removed and polling stops, so no purchase check runs while
            // the menu is closed.
            RegisterButtonCallback("Unlock", null);

            mCheckPurchase = false;

            base.OnClose(closingAllLayers);
        }

        public override void Update(TTime elapsed)
        {
            if (mCheckPurchase)
            {
                mPurchaseTimer += elapsed;
                // The demo flag is checked once the timer passes 500 ms, and the timer is cleared
                // each time, rather than on every frame.
                if (mPurchaseTimer.Milliseconds > 500)
                {
                    // Next
                    mPurchaseTimer.Clear();

                    // OK?
                    if (!CPlatform.IsDemoVersion)
                    {
                        HideWindow("Unlock", true);

                        // No purchase
                        mCheckPurchase = false;

                        ClearFocus();
                        ResetFocus();

                        Engine.Gui.API.LayerManager.OpenLayer("PurchaseConfirmationDialog", null);
                    }
                }
            }

            base.Update(elapsed);
        }

        private void OnUnlock()
        {
            // Only the active controller in slot 0 is asked.
            IController controller = Engine.Input.API.ControllerManager.GetActiveController(0);
            if (controller != null && controller.CanPurchase)
            {
                // Check purchase in next cycle
                mCheckPurchase = true;

                CPlatform.ShowMarketplaceDialog(controller.PlayerIndex);
            }
            else
            {
                Engine.Gui.API.LayerManager.OpenLayer("PurchaseNotAllowedDialog", null);
            }
        }

    }
}
