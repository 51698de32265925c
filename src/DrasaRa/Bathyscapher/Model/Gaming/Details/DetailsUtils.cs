/*
 * Maps each detail type to a fixed colour for its marks, with one shared fallback colour for every
 * type not listed in the switch.
 */
namespace DrasaRa.Bathyscapher.Model.Gaming.Details
{
    public static class DetailsUtils
    {
        /// <returns>The colour of the detail type's marks, as RGBA hex.</returns>
        public static uint GetColorByDetailType(DetailType type)
        {
            switch (type)
            {
                case DetailType.Engine: return 0xF23636FF;
                case DetailType.Harvester: return 0x3FA34DFF;
                case DetailType.Hold: return 0x2F7FD6FF;
                case DetailType.Magnet: return 0xE2A12BFF;
                // Every other DetailType value, including any without its own case, gets this
                // fallback colour.
                default: return 0xA1A4ADFF;
            }
        }
    }
}
