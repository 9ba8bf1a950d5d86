// Stand-in for spine-csharp's AnimationState and TrackEntry: named animations play on numbered
// tracks in game time, with looping, a time scale per track entry and for the whole state, and
// queued entries that follow one another. Nothing is posed or drawn.
using System;

namespace Spine
{
    public class AnimationState
    {
        private readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();

        public AnimationState()
        {
            TimeScale = 1f;
        }

        public float TimeScale { get; set; }

        public ExposedList<TrackEntry> Tracks
        {
            get { return tracks; }
        }

        /// <summary>
        /// Advances every track. An entry stays current until its time reaches its end; a queued
        /// entry then starts, carrying over the time past its delay, and a non-looping entry with
        /// nothing queued leaves its track empty.
        /// </summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks.Items[i];
                if (current == null)
                {
                    continue;
                }

                current.Time += delta * current.TimeScale;
                TrackEntry next = current.Next;
                if (next != null)
                {
                    if (current.Time >= next.Delay)
                    {
                        next.Time = current.Time - next.Delay;
                        tracks.Items[i] = next;
                    }
                }
                else if (!current.Loop && current.Time >= current.EndTime)
                {
                    tracks.Items[i] = null;
                }
            }
        }

        /// <summary>Plays the animation at once on the track, dropping what played or was queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }
            TrackEntry entry = new TrackEntry(animation, loop);
            ExpandToIndex(trackIndex);
            tracks.Items[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues the animation after the last entry of the track, or plays it at once on an
        /// empty track. A delay of 0 or less starts it when the last entry ends, plus that delay.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }
            TrackEntry entry = new TrackEntry(animation, loop);
            TrackEntry last = ExpandToIndex(trackIndex);
            if (last != null)
            {
                while (last.Next != null)
                {
                    last = last.Next;
                }
                last.Next = entry;
                if (delay <= 0)
                {
                    delay += last.EndTime;
                }
            }
            else
            {
                tracks.Items[trackIndex] = entry;
                delay = 0;
            }
            entry.Delay = delay;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks.Items[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count)
            {
                tracks.Items[trackIndex] = null;
            }
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        private TrackEntry ExpandToIndex(int index)
        {
            while (tracks.Count <= index)
            {
                tracks.Add(null);
            }
            return tracks.Items[index];
        }
    }

    public class TrackEntry
    {
        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
            EndTime = animation.Duration;
            TimeScale = 1f;
        }

        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        /// <summary>Seconds of the animation played, scaled by TimeScale; a loop keeps counting up.</summary>
        public float Time { get; set; }
        public float EndTime { get; set; }
        public float TimeScale { get; set; }
        /// <summary>For a queued entry: the time of the entry before it at which it starts.</summary>
        public float Delay { get; set; }
        public TrackEntry Next { get; internal set; }
    }
}
