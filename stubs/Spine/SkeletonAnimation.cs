// Stand-in for the Spine runtime: the skeleton component; it advances its animation state every
// frame by the frame time scaled by timeScale.
using UnityEngine;

namespace letters.Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1f;

        private AnimationState _state;

        // Made on first use, so it exists as soon as the component does; a clone makes its own.
        public AnimationState state
        {
            get
            {
                Initialize(false);
                return _state;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (!overwrite && _state != null && ReferenceEquals(_state.Owner, this)) return;
            _state = new AnimationState { Owner = this };
        }

        private void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
