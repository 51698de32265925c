namespace DrasaRa.Bathyscapher.Model.Gaming.Traveling
{
    /// <summary>
    /// A jump ahead: the seconds of travel it covers at once.
    /// </summary>
    public class TeleportData
    {
        public readonly float time;

        public TeleportData(float time)
        {
            this.time = time;
        }
    }
}
