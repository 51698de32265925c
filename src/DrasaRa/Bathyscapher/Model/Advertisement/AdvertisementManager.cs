using Ads;
using DrasaRa.Bathyscapher.Model.Analytics;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using TorroLor;
using TorroLor.SQBA.Utils;

namespace DrasaRa.Bathyscapher.Model.Advertisement
{
    /// <summary>
    /// Shows rewarded videos from the ads network; the network answers whether one was watched.
    /// </summary>
    public class AdvertisementManager : IAdvertisementProvider
    {
        public void ShowRewardedVideo(AnalyticsManager.AdsSource source, Block onSuccess, Block onCancel, FailBlock onFail)
        {
            RewardedVideo.Show(() => onSuccess.SafeInvoke(), () => onCancel.SafeInvoke(),
                message => onFail.SafeInvoke((long)FailCode.Common, message));
        }
    }
}
