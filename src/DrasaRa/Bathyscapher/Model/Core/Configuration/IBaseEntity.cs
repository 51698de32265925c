/*
 * Gives configuration entities an integer identifier that callers can only read.
 */
namespace DrasaRa.Bathyscapher.Model.Core.Configuration
{
    public interface IBaseEntity
    {
        int Id { get;}
    }
}
