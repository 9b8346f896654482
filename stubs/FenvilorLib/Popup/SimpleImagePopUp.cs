// Replacement of the maker's framework: a popup with an image and yes and cancel buttons; the
// page that opens it wires the buttons.
using Assets.FenvilorLib.Unity3D.Popup;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.Popup
{
    public class SimpleImagePopUp : PopUpBase
    {
        public GameObject YesButton;
        public GameObject CancelButton;
        public GameObject PopUpWidget;
    }
}
