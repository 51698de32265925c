using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Saving
{
    /// <summary>
    /// A part of the game state written to the save; it is read back through its constructor.
    /// </summary>
    public interface IEncodable
    {
        JSONNode ToJSON();
    }
}
