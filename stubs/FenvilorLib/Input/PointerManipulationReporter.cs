// Replacement of the maker's framework: PointerManipulationReporter, which turns the mouse into pointer events.
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Input;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.Input
{
    public class PointerManipulationReporter : MonoBehaviour
    {
        private const int MouseId = 0;
        private Vector3 _last;

        // Raised each frame a pointer goes down, moves while down, or goes up.
        public event EventHandler<List<Pointer>> Manipulated;

        private void Update()
        {
            var position = UnityEngine.Input.mousePosition;
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                Report(PointerActionEnum.Down, position);
            }
            else if (UnityEngine.Input.GetMouseButton(0) && position != _last)
            {
                Report(PointerActionEnum.Move, position);
            }
            if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                Report(PointerActionEnum.Up, position);
            }
        }

        private void Report(PointerActionEnum action, Vector3 position)
        {
            _last = position;
            Manipulated?.Invoke(this, new List<Pointer> { new Pointer(MouseId, action, position) });
        }
    }
}
