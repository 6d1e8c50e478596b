/*
 * Gives a sided, located entity an integer reveal range.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IRevealEntity : IEntity, IEntityWithLocation, IEntityWithSide
    {
        int RevealRange { get; }
    }
}
