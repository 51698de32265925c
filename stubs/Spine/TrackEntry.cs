// Stand-in for Spine's TrackEntry: an animation playing on one track, with its playback speed.
namespace Spine
{
    public class TrackEntry
    {
        /// <summary>Playback speed multiplier (2 plays at double speed).</summary>
        public float TimeScale { get; set; } = 1f;
    }
}
