namespace DrasaRa.Bathyscapher.Audio
{
    /// <summary>
    /// Бывшие регионы.
    /// </summary>
    public enum PlacesOfSound
    {
        /// <summary>
        /// UI is 0, the value of an unset field.
        /// </summary>
        UI,
        Ocean
    }
}
