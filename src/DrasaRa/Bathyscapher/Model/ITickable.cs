/*
 * Update hook that receives elapsed time dt as a float; it has the same shape as IOfflineTickable.
 */
namespace DrasaRa.Bathyscapher.Model
{
    public interface ITickable
    {
        void Tick(float dt);
    }
}
