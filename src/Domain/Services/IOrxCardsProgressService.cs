namespace Orx.Core.Domain.Services
{
    /// <summary>
    /// Unseal and reveal progress of the orx cards, kept in the storage.
    /// </summary>
    public interface IOrxCardsProgressService : IUnsealCardProgressService
    {
    }
}
