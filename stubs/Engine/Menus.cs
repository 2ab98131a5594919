// Part of the stand-in for the game's engine (see README.md): menus and dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Engine.Input;

namespace Engine.Gui
{
    /// <summary>
    /// A layer of buttons and spinners: Up and Down move the focus over the visible ones, Enter
    /// or A presses the focused button, Left and Right step the focused spinner, Escape or B
    /// cancels.
    /// </summary>
    public class CMenu : CLayer
    {
        private CButton mFocus;

        public CMenu(CLayerParams param)
            : base(param)
        {
            CActionGroup menu = new CActionGroup();
            TAction.EDescriptor key = TAction.EDescriptor.KeyboardButton;
            TAction.EDescriptor pad = TAction.EDescriptor.GamePadButton;
            menu.AddAction(new TAction(key, Keys.Up, (a, c) => MoveFocus(-1)));
            menu.AddAction(new TAction(key, Keys.Down, (a, c) => MoveFocus(1)));
            menu.AddAction(new TAction(key, Keys.Left, (a, c) => StepSpinner(-1)));
            menu.AddAction(new TAction(key, Keys.Right, (a, c) => StepSpinner(1)));
            menu.AddAction(new TAction(key, Keys.Enter, (a, c) => PressFocus()));
            menu.AddAction(new TAction(key, Keys.Escape, OnCancel));
            menu.AddAction(new TAction(pad, Buttons.DPadUp, (a, c) => MoveFocus(-1)));
            menu.AddAction(new TAction(pad, Buttons.DPadDown, (a, c) => MoveFocus(1)));
            menu.AddAction(new TAction(pad, Buttons.DPadLeft, (a, c) => StepSpinner(-1)));
            menu.AddAction(new TAction(pad, Buttons.DPadRight, (a, c) => StepSpinner(1)));
            menu.AddAction(new TAction(pad, Buttons.A, (a, c) => PressFocus()));
            menu.AddAction(new TAction(pad, Buttons.B, OnCancel));
            AddInputActionGroup(menu);
        }

        private List<CButton> Focusable
        {
            get { return Windows.OfType<CButton>().Where(b => b.Visible).ToList(); }
        }

        private CButton GetButton(string name)
        {
            return GetWindow(name) as CButton;
        }

        public void RegisterButtonCallback(string name, Action callback)
        {
            GetButton(name).Pressed = callback;
        }

        public void RegisterFocusCallback(string name, Action<bool> callback)
        {
            GetButton(name).FocusChanged = callback;
        }

        public void RegisterSpinnerCallback(string name, Action<int> callback)
        {
            ((CSpinner)GetButton(name)).Changed = callback;
        }

        public void EnableButton(string name, bool enable)
        {
            GetButton(name).Enabled = enable;
        }

        internal void SetSpinnerValue(string name, int value)
        {
            ((CSpinner)GetButton(name)).Value = value;
        }

        public void ClearFocus()
        {
            SetFocus(null);
        }

        /// <summary>
        /// Focuses the first visible button.
        /// </summary>
        public void ResetFocus()
        {
            SetFocus(null);
            SetFocus(Focusable.FirstOrDefault());
        }

        private void SetFocus(CButton button)
        {
            if (mFocus != null)
            {
                mFocus.Focused = false;
                mFocus.FocusChanged?.Invoke(false);
            }
            mFocus = button;
            if (mFocus != null)
            {
                mFocus.Focused = true;
                mFocus.FocusChanged?.Invoke(true);
            }
        }

        private void MoveFocus(int step)
        {
            List<CButton> buttons = Focusable;
            int index = buttons.IndexOf(mFocus) + step;
            if (index >= 0 && index < buttons.Count)
            {
                SetFocus(buttons[index]);
            }
        }

        private void PressFocus()
        {
            if (mFocus != null && mFocus.Enabled && !(mFocus is CSpinner))
            {
                Press(mFocus);
            }
        }

        internal virtual void Press(CButton button)
        {
            if (button.Pressed != null)
            {
                button.Pressed();
            }
            else if (button.Opens != null)
            {
                API.LayerManager.OpenLayer(button.Opens, null);
            }
        }

        private void StepSpinner(int step)
        {
            CSpinner spinner = mFocus as CSpinner;
            if (spinner != null && spinner.Enabled)
            {
                int value = Math.Clamp(spinner.Value + step, spinner.Min, spinner.Max);
                if (value != spinner.Value)
                {
                    spinner.Value = value;
                    spinner.Changed?.Invoke(value);
                }
            }
        }

        protected internal override void OnOpen(object param)
        {
            base.OnOpen(param);
            ResetFocus();
        }

        /// <summary>
        /// Closes the menu, so the layer beneath shows again.
        /// </summary>
        protected internal virtual void OnCancel(TAction action, EControllerId controllerId)
        {
            CloseThisLayer();
        }
    }

    /// <summary>
    /// What the Yes and No buttons of a dialog call.
    /// </summary>
    public class CDialogParams
    {
        internal Action Yes;
        internal Action No;

        public CDialogParams(Action yes, Action no)
        {
            Yes = yes;
            No = no;
        }
    }

    /// <summary>
    /// A menu whose buttons close it; Yes and No then call the callbacks of its CDialogParams.
    /// </summary>
    public class CDialog : CMenu
    {
        private CDialogParams mParams;

        public CDialog(CLayerParams param)
            : base(param)
        {
        }

        protected internal override void OnOpen(object param)
        {
            mParams = param as CDialogParams;
            base.OnOpen(param);
        }

        internal override void Press(CButton button)
        {
            CloseThisLayer();
            if (mParams != null)
            {
                Action callback = button.Name == "Yes" ? mParams.Yes : (button.Name == "No" ? mParams.No : null);
                callback?.Invoke();
            }
        }
    }
}
