// Replacement of the maker's framework: Pointer, one finger or the mouse as PointerManipulationReporter reports it.
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Input
{
    public enum PointerActionEnum
    {
        Down,
        Move,
        Up
    }

    public class Pointer
    {
        public Pointer(int id, PointerActionEnum action, Vector3 position)
        {
            Id = id;
            Action = action;
            Position = position;
        }

        // The same from Down to Up.
        public int Id { get; private set; }

        public PointerActionEnum Action { get; private set; }

        // Screen pixels, origin at the bottom left.
        public Vector3 Position { get; private set; }
    }
}
