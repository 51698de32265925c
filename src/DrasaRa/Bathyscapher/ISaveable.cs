namespace DrasaRa.Bathyscapher
{
    /// <summary>
    /// This is not the TorroLor.GameCore.Features ISaveable; with both namespaces imported, the
    /// name is ambiguous.
    /// </summary>
    public interface ISaveable
    {
        SaveData ToSaveData();
    }
}
