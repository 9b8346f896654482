// Stand-in for the Spine runtime: the animation tracks of a skeleton. There is no skeleton data,
// so every animation lasts a fixed placeholder time of 1 s; Complete is raised at each end of a
// loop and once for a one-shot, never for an entry that was cleared or replaced.
using System.Collections.Generic;

namespace letters.Spine
{
    public class AnimationState
    {
        private const float Duration = 1f;

        private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        // The component this state belongs to (a cloned component must not share it).
        internal object Owner;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, animationName, loop);
            _tracks[trackIndex] = entry;
            return entry;
        }

        public void ClearTracks()
        {
            _tracks.Clear();
        }

        // Advances every track by delta seconds; handlers may clear or set tracks while they run.
        internal void Update(float delta)
        {
            foreach (var entry in new List<TrackEntry>(_tracks.Values))
            {
                entry.Time += delta;
                while (!entry.Done && entry.Time >= (entry.Ends + 1) * Duration && IsCurrent(entry))
                {
                    entry.Ends++;
                    entry.Done = !entry.Loop;
                    if (Complete != null) Complete(entry);
                }
            }
        }

        private bool IsCurrent(TrackEntry entry)
        {
            TrackEntry current;
            return _tracks.TryGetValue(entry.TrackIndex, out current) && current == entry;
        }
    }

    public class TrackEntry
    {
        public readonly int TrackIndex;
        public readonly string AnimationName;
        public readonly bool Loop;
        internal float Time;
        internal int Ends;
        internal bool Done;

        internal TrackEntry(int trackIndex, string animationName, bool loop)
        {
            TrackIndex = trackIndex;
            AnimationName = animationName;
            Loop = loop;
        }
    }
}
