/*
 * Holds three tutorial flags that are read from a JSON node at construction and never change
 * afterwards. ToJSON writes them back under the same keys the constructor reads, so a saved state
 * loads back unchanged.
 */
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Tutorial
{
    public class TutorialState
    {
        public bool BasicTutorialCompleted { get; }
        public bool ResourcesMessagesShowed { get; }
        public bool QuestsAppearOnProcess { get; }

        public TutorialState(JSONNode node)
        {
            BasicTutorialCompleted = node["basic_tutorial_completed"].AsBool;
            ResourcesMessagesShowed = node["resources_messages_showed"].AsBool;
            QuestsAppearOnProcess = node["quests_appear_on_process"].AsBool;
        }

        public JSONNode ToJSON()
        {
            var node = new JSONObject();
            node["basic_tutorial_completed"] = BasicTutorialCompleted;
            node["resources_messages_showed"] = ResourcesMessagesShowed;
            node["quests_appear_on_process"] = QuestsAppearOnProcess;
            return node;
        }
    }
}
