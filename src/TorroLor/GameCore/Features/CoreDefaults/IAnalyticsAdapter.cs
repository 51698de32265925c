/*
 * Contract for posting a named analytics event with key-value data.
 */
using System.Collections.Generic;

namespace TorroLor.GameCore.Features.CoreDefaults
{
    public interface IAnalyticsAdapter
    {
        void PostEvent(string eventName, Dictionary<string, object> data);
    }
}
