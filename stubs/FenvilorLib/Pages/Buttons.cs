// Replacement of the maker's framework: click buttons, driven by NGUI's touch messages. OnPress
// shows the pressed state (the button shrinks a little until released); OnClick raises Click.
// A lockable button then ignores clicks for UnlockHoldMilliseconds, and with UseChildLock so do
// the buttons under it.
using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Pages
{
    public class UIButtonSimpleBase : MonoBehaviour
    {
        private const float PressedScale = 0.9f;

        // False while the owner holds the button (the repeat button while the task plays).
        internal bool Interactable = true;
        // Game time until which clicks are ignored.
        internal float LockedUntil;

        private Vector3 _restScale;
        private bool _pressed;

        public event EventHandler Click;

        protected bool CanClick
        {
            get { return Interactable && Time.time >= LockedUntil; }
        }

        protected virtual void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                _restScale = transform.localScale;
                transform.localScale = _restScale * PressedScale;
            }
            else if (_pressed)
            {
                transform.localScale = _restScale;
            }
            _pressed = isPressed;
        }

        protected virtual void OnClick()
        {
            if (CanClick)
            {
                RaiseClick();
            }
        }

        protected void RaiseClick()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }
    }

    public class UIButtonLockable : UIButtonSimpleBase
    {
        public int UnlockHoldMilliseconds { get; set; } = 500;

        public bool UseChildLock { get; set; }

        protected override void OnClick()
        {
            if (!CanClick)
            {
                return;
            }
            var until = Time.time + UnlockHoldMilliseconds / 1000f;
            var buttons = UseChildLock ? GetComponentsInChildren<UIButtonSimpleBase>(true) : new UIButtonSimpleBase[] { this };
            foreach (var button in buttons)
            {
                button.LockedUntil = until;
            }
            RaiseClick();
        }
    }
}
