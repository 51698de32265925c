/*
 * Distinguishes four kinds of short message; values are numbered from zero in declaration order.
 */
namespace DrasaRa.Bathyscapher.Model.Messaging
{
    public enum ShortMessageType
    {
        NewResource,
        Rockfall,
        NewFlag,
        AdsArtifact
    }
}
