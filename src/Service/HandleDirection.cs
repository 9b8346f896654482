/*
 * Names a handle's direction: left, right or toward the centre.
 */
namespace letters.Scripts.Service
{
    public enum HandleDirection
    {
        ToLeft,
        ToRight,
        ToCenter
    }
}
