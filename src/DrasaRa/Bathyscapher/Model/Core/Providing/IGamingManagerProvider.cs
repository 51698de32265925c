/*
 * Read-only view of the teleport flags and the journey, plus ApplyTeleport, whose success callback
 * is optional and defaults to null.
 */
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Core.Providing
{
    public interface IGamingManagerProvider
    {
        bool TeleportIsActive { get; }

        bool TeleportWaiting { get; }

        bool TeleportIsShow { get; }

        Journey Journey { get; }

        void ApplyTeleport(TeleportData teleport, Block successCallback = null);
    }
}
