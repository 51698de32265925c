/*
 * Shows a rewarded video tagged with an analytics source and reports success, cancel or failure
 * through separate callbacks.
 */
using DrasaRa.Bathyscapher.Model.Analytics;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Core.Providing
{
    public interface IAdvertisementProvider
    {
        void ShowRewardedVideo(AnalyticsManager.AdsSource source, Block onSuccess, Block onCancel, FailBlock onFail);
    }
}
