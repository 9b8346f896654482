// Replacement of the NGUI toolkit: only the clipping kinds a panel can take.
namespace NGUI.Scripts.Internal
{
    public class UIDrawCall
    {
        public enum Clipping
        {
            None
        }
    }
}
