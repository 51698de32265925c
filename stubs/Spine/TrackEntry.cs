// Stand-in for Spine's TrackEntry: an animation playing on one track, with its playback speed.
namespace Spine
{
    public class TrackEntry
    {
        public TrackEntry(string animationName, bool loop) { AnimationName = animationName; Loop = loop; }

        public string AnimationName { get; }
        public bool Loop { get; }
        /// <summary>Playback speed multiplier (2 plays at double speed).</summary>
        public float TimeScale { get; set; } = 1f;
    }
}
