using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Tutorial
{
    /// <summary>
    /// Holds the tutorial flags: the saved ones, or the configuration's starting values on a first start.
    /// </summary>
    public class TutorialManager
    {
        public TutorialState State { get; }

        public TutorialManager(JSONNode startValues, JSONNode saveData)
        {
            State = new TutorialState(saveData == null ? startValues : saveData);
        }
    }
}
