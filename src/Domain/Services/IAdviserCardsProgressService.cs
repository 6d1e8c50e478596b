namespace Orx.Core.Domain.Services
{
    /// <summary>
    /// Unseal and reveal progress of the adviser cards, kept in the storage.
    /// </summary>
    public interface IAdviserCardsProgressService : IUnsealCardProgressService
    {
    }
}
