// Stand-in for the ads network: no ad is ever loaded, so no rewarded video is available.
using System;

namespace Ads
{
    public static class RewardedVideo
    {
        /// <summary>
        /// Plays a loaded video; none is ever loaded, so it answers onFailed.
        /// </summary>
        public static void Show(Action onCompleted, Action onSkipped, Action<string> onFailed)
        {
            onFailed("No rewarded video is available");
        }
    }
}
