// Stand-in for the Spine runtime (spine-unity 3.x): SkeletonGraphic keeps the animations set on its tracks, nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name;
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
        public TrackEntry Next;    // queued by AddAnimation
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            tracks.TryGetValue(trackIndex, out entry);
            return entry;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = new Animation { Name = animationName }, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// The delay is ignored here, and a queued entry never becomes current, while Spine makes
        /// the next entry current once the one before it ends or its delay passes.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                return SetAnimation(trackIndex, animationName, loop);
            }
            while (last.Next != null)
            {
                last = last.Next;
            }
            last.Next = new TrackEntry { Animation = new Animation { Name = animationName }, Loop = loop };
            return last.Next;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public float timeScale = 1f;

        AnimationState state;
        public AnimationState AnimationState
        {
            get { return state ?? (state = new AnimationState()); }
        }
    }
}
