/*
 * Reads one setting from a JSON node: the long under "kilometer_of_start", kept read-only.
 */
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Rockfall
{
    public class RockfallsCommon
    {
        public readonly long kilometerOfStart;

        public RockfallsCommon(JSONNode node)
        {
            this.kilometerOfStart = node["kilometer_of_start"].AsLong;
        }
    }
}
