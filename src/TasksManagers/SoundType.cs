/*
 * Three kinds of task sound: letter names, letter sounds, pictures.
 */
namespace letters.Scripts.TasksManagers
{
    public enum SoundType
    {
        letterNames,
        letterSounds,
        Pictures
    }
}
