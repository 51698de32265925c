/*
 * A single parameterless PostInit hook; implementers receive no context.
 */
namespace DrasaRa.Bathyscapher.Model
{
    public interface IPostInitiable
    {
        void PostInit();
    }
}
