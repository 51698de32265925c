using DrasaRa.Bathyscapher.Model.Core.Configuration;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.LuckyWheel
{
    /// <summary>
    /// A prize of the lucky wheel.
    /// </summary>
    public class LuckyWheelReward
    {
        /// <summary>
        /// type: "soft" or "hard" (currency), "chest" (a chest of gold) or "effect" (effect id, power = amount, time).
        /// </summary>
        public class Base : BaseEntity
        {
            public readonly string type;
            public readonly double amount;
            public readonly int effect;
            public readonly float time;

            public Base(JSONNode node) : base(node)
            {
                type = node["type"].Value;
                amount = node["amount"].AsDouble;
                effect = node["effect"].AsInt;
                time = node["time"].AsFloat;
            }
        }

        public readonly Base baseData;

        public LuckyWheelReward(Base baseData)
        {
            this.baseData = baseData;
        }
    }
}
