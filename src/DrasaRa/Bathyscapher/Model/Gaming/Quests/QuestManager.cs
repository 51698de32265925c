namespace DrasaRa.Bathyscapher.Model.Gaming.Quests
{
    /// <summary>
    /// The quests. Part of the game state; nothing reads it beyond its type yet.
    /// </summary>
    public class QuestManager
    {
    }
}
