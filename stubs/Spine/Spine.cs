// Stand-in for the Spine runtime (namespace Spine: AnimationState, TrackEntry, Skeleton,
// SkeletonData, Skin; no Spine here). An animation set on a track starts at once (Start) and
// plays for a fixed Duration: then it raises Complete, again each cycle while it loops; a
// non-looping one then raises End and leaves the track. Any skin name is a skin.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        internal int trackIndex;
        internal string animationName;
        internal bool loop;
        internal float time;

        public override string ToString()
        {
            return animationName;
        }
    }

    public class AnimationState
    {
        public const float Duration = 0.5f;

        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Start, End, Complete;

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { trackIndex = trackIndex, animationName = animationName, loop = loop };
            tracks[trackIndex] = entry;
            Raise(Start, entry);
            return entry;
        }

        internal TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            tracks.TryGetValue(trackIndex, out entry);
            return entry;
        }

        // Advances every track; a handler may set a new animation on the track it is told about.
        internal void Update(float delta)
        {
            foreach (TrackEntry entry in new List<TrackEntry>(tracks.Values))
            {
                if (GetCurrent(entry.trackIndex) != entry) continue;
                entry.time += delta;
                if (entry.time < Duration - 1e-4f) continue;
                entry.time -= Duration;
                Raise(Complete, entry);
                if (entry.loop) continue;
                if (GetCurrent(entry.trackIndex) == entry) tracks.Remove(entry.trackIndex);
                Raise(End, entry);
            }
        }

        // Game handlers run as Spine's would from Update: an exception is logged and play goes on.
        static void Raise(TrackEntryDelegate handlers, TrackEntry entry)
        {
            if (handlers != null) Engine.RunCallback(() => handlers(entry));
        }
    }

    public class Skin
    {
        readonly List<Skin> added = new List<Skin>();

        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void AddSkin(Skin skin)
        {
            added.Add(skin);
        }

        // "custom-skin[mor]": the skin's name and the skins added to it.
        public override string ToString()
        {
            return added.Count == 0 ? Name : Name + "[" + string.Join(",", added) + "]";
        }
    }

    public class SkeletonData
    {
        public Skin FindSkin(string skinName)
        {
            return new Skin(skinName);
        }
    }

    public class Skeleton
    {
        public Skeleton()
        {
            Data = new SkeletonData();
        }

        public SkeletonData Data { get; private set; }

        public Skin Skin { get; private set; }

        public void SetSkin(Skin newSkin)
        {
            Skin = newSkin;
        }

        // Nothing is drawn, so there is no pose to reset.
        public void SetSlotsToSetupPose()
        {
        }
    }
}
