// Stand-in for Spine.Unity's SkeletonGraphic: a UI skeleton whose AnimationState exists once it has awoken (the renderer is not rebuilt).
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        /// <summary>Animation set on track 0 when the skeleton initializes (empty: none).</summary>
        public string startingAnimation = "";

        public AnimationState AnimationState { get; private set; }

        private void Awake()
        {
            AnimationState = new AnimationState();
            if (!string.IsNullOrEmpty(startingAnimation))
                AnimationState.Tracks.Add(new TrackEntry());
        }
    }
}
