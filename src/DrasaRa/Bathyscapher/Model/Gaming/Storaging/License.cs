using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Storaging
{
    /// <summary>
    /// A licence that allows selling the resources bound to it.
    /// </summary>
    public class License
    {
        public int Id => baseData.id;

        public readonly Base baseData;

        public License(JSONNode node)
        {
            baseData = new Base(node);
        }

        public sealed class Base
        {
            public readonly int id;

            public readonly CurrencyAmount softPrice;

            public readonly CurrencyAmount hardPrice;

            /// <summary>
            /// Soft currency paid per unit of a resource of this licence when sold.
            /// </summary>
            public readonly double sellPrice;

            public Base(JSONNode node)
            {
                id = node["id"].AsInt;
                softPrice = node["soft_price"].AsDouble;
                hardPrice = node["hard_price"].AsDouble;
                sellPrice = node["sell_price"].AsDouble;
            }
        }
    }
}
