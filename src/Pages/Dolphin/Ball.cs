/*
 * A tappable ball: Init shows the letter, turns the shadow on and moves the shifted child back to
 * its origin, and a tap calls OnClickAction if one is set.
 */
using System;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.Dolphin
{
    /// <summary>
    /// A ball with a letter: raises OnClickAction when tapped.
    /// </summary>
    public class Ball : MonoBehaviour
    {
        public UILabel Label;
        public GameObject Shadow;
        public GameObject ObjShift;
        public GameObject ObjRotate;
        public UISprite Water;
        public Action OnClickAction;

        public void Init(string letter)
        {
            Label.text = letter;
            Shadow.SetActive(true);
            ObjShift.transform.localPosition = Vector3.zero;
        }

        private void OnClick()
        {
            // With no handler set, a tap does nothing.
            if (OnClickAction != null)
            {
                OnClickAction();
            }
        }
    }
}
