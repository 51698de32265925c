/*
 * Receives the elapsed offline time dt as a float.
 */
namespace DrasaRa.Bathyscapher.Model
{
    public interface IOfflineTickable
    {
        void OfflineTick(float dt);
    }
}
