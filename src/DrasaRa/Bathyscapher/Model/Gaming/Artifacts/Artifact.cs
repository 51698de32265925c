using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Artifacts
{
    /// <summary>
    /// An activated artifact and the effect it gave; it lasts as long as the effect.
    /// </summary>
    public class Artifact
    {
        public class Base : BaseEntity
        {
            /// <summary>
            /// Id of the effect it gives.
            /// </summary>
            public readonly int effect;
            public readonly float power;
            public readonly float time;

            /// <summary>
            /// Given for watching an ad.
            /// </summary>
            public readonly bool isForAds;

            public readonly NotificationSpace space;

            public Base(JSONNode node) : base(node)
            {
                effect = node["effect"].AsInt;
                power = node["power"].AsFloat;
                time = node["time"].AsFloat;
                isForAds = node["is_for_ads"].AsBool;
                space = (NotificationSpace)node["space"].AsInt;
            }
        }

        public readonly Base baseData;

        public readonly Effect effect;

        public Artifact(Base baseData, Effect effect)
        {
            this.baseData = baseData;
            this.effect = effect;
        }
    }
}
