// Stand-in for the Spine runtime (namespace Spine): records animations set on tracks, attachments and alpha; no skinning, no playback.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() { return Name; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        // The track time: scripts write it as `Time` and as `time`; both are this one value.
        public float time;
        public float Time { get { return time; } set { time = value; } }
        // The entry queued after this one by AddAnimation, if any.
        public TrackEntry Next { get; internal set; }
        public override string ToString() { return Animation?.Name; }
    }

    public class AnimationState
    {
        internal object owner;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        public float TimeScale { get; set; } = 1f;
        // Every SetAnimation and AddAnimation, in call order.
        public readonly List<TrackEntry> History = new List<TrackEntry>();

        TrackEntry Make(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { Animation = new Animation(animationName), TrackIndex = trackIndex, Loop = loop, Delay = delay };
            History.Add(entry);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return entry;
        }

        // Plays the animation on the track at once, dropping what was queued there.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = Make(trackIndex, animationName, loop, 0f);
            tracks[trackIndex] = entry;
            return entry;
        }

        // Queues the animation after the track's last entry; on an empty track it plays at once.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = Make(trackIndex, animationName, loop, delay);
            TrackEntry last = tracks[trackIndex];
            if (last == null) { tracks[trackIndex] = entry; return entry; }
            while (last.Next != null) last = last.Next;
            last.Next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }
    }

    public class Skeleton
    {
        // Colour of the whole skeleton; A is the alpha the scripts fade.
        public float R = 1f, G = 1f, B = 1f, A = 1f;
        // slot -> attachment shown in it, as set by SetAttachment (a null attachment clears the slot).
        public readonly Dictionary<string, string> Attachments = new Dictionary<string, string>();
        public int BonesSetupPoseCount { get; private set; }

        public void SetAttachment(string slotName, string attachmentName)
        {
            if (attachmentName == null) Attachments.Remove(slotName);
            else Attachments[slotName] = attachmentName;
        }
        public void SetBonesToSetupPose() { BonesSetupPoseCount++; }

        internal Skeleton Copy()
        {
            var s = new Skeleton { R = R, G = G, B = B, A = A };
            foreach (var pair in Attachments) s.Attachments[pair.Key] = pair.Value;
            return s;
        }
    }
}
