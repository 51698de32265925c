// Stand-in for Spine's AnimationState: the tracks of a skeleton (no animation is computed or drawn).
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        /// <summary>Indexed by track number; empty tracks are null.</summary>
        public List<TrackEntry> Tracks { get; } = new List<TrackEntry>();
    }
}
