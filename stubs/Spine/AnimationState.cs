// Stand-in for the Spine runtime (spine-csharp): animation tracks that advance in time and raise Event and Complete.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Complete;

        /// <summary>
        /// Raised as a track passes an event key of its animation (a placeholder animation has each event looked up, halfway through).
        /// </summary>
        public event TrackEntryEventDelegate Event;

        private readonly SkeletonData _data;
        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            _data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (_tracks.Count <= trackIndex)
            {
                _tracks.Add(null);
            }
            // Spine's SetAnimation throws when the name is not in the data, but this stub's
            // FindAnimation makes a placeholder for any name that is not null.
            TrackEntry entry = new TrackEntry(_data.FindAnimation(animationName), loop);
            _tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        public void ClearTracks()
        {
            _tracks.Clear();
        }

        /// <summary>
        /// Advances every track; an entry that reaches its animation's end raises Complete, a looping
        /// one on every loop.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry entry = _tracks[i];
                if (entry == null)
                {
                    continue;
                }
                float last = entry.trackTime;
                entry.trackTime += delta;
                float duration = entry.animation.duration;
                bool complete = entry.loop
                    ? duration <= 0f || (int)(entry.trackTime / duration) > (int)(last / duration)
                    : last < duration && entry.trackTime >= duration;
                // Unlike spine-csharp, which raises Event and Complete while Apply runs, this stub
                // raises them straight from Update. It raises a track's events before its
                // Complete.
                foreach (Event e in entry.animation.Events)
                {
                    bool passed = entry.loop && duration > 0f
                        ? System.Math.Floor((entry.trackTime - e.Time) / duration) > System.Math.Floor((last - e.Time) / duration)
                        : last < e.Time && entry.trackTime >= e.Time;
                    if (passed && Event != null)
                    {
                        Event(entry, e);
                    }
                }
                if (complete && Complete != null)
                {
                    Complete(entry);
                }
            }
        }
    }

    public class TrackEntry
    {
        internal Animation animation;
        internal bool loop;
        internal float trackTime;

        public TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            this.loop = loop;
        }

        public Animation Animation
        {
            get { return animation; }
        }

        public bool Loop
        {
            get { return loop; }
            set { loop = value; }
        }

        public float TrackTime
        {
            get { return trackTime; }
            set { trackTime = value; }
        }

        public bool IsComplete
        {
            get { return trackTime >= animation.duration; }
        }
    }
}
