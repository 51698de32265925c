using System;
using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Details
{
    /// <summary>
    /// A part of a vessel, installed in the slot of its type.
    /// </summary>
    public class Detail
    {
        public class Base : BaseEntity
        {
            public readonly DetailType type;

            /// <summary>
            /// Resources needed to craft it, by resource id.
            /// </summary>
            public readonly Dictionary<int, ResourceAmount> craftPack;

            public Base(JSONNode node) : base(node)
            {
                type = (DetailType)Enum.Parse(typeof(DetailType), node["type"].Value, true);
                craftPack = ReadPack(node["craft_pack"]);
            }

            /// <summary>
            /// Reads {"resource id": amount, ...}.
            /// </summary>
            public static Dictionary<int, ResourceAmount> ReadPack(JSONNode node)
            {
                var pack = new Dictionary<int, ResourceAmount>();
                foreach (string key in node.Keys)
                    pack[int.Parse(key)] = node[key].AsDouble;
                return pack;
            }
        }

        public readonly Base baseData;

        public DetailType Type => baseData.type;

        public Detail(Base baseData)
        {
            this.baseData = baseData;
        }
    }
}
