/*
 * Enumerates sound effects by kind. Members take implicit values from 0 in declaration order, so
 * inserting one in the middle renumbers every later member and breaks anything that stores them as
 * integers.
 */
namespace DrasaRa.Bathyscapher.Audio
{
    public enum TypesOfSound
    {
        RockfallHit,
        PumpingScreenHose,
        PumpingScreenPumpAir,
        OxygenAlert,
        DownLoader,
        Morzianka,
        TapBirgResource,
        SellResource,
        OpeningHold,
        OpeningKeyhole,
        BoxDamage,
        LuckyWheelClick,
        Bubbles,
        Bubble,
        Tap,
        ResourceIsNotSelected,
        MorziankaSOS,
        MorziankaDashAndDot,
        OpeningDetailsStore,
        ResourceIsTaken,
        InstallingDetail,
        BathyscapheConstruction,
    }
}
