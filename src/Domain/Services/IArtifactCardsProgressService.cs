namespace Orx.Core.Domain.Services
{
    /// <summary>
    /// Unseal and reveal progress of the artifact cards, kept in the storage.
    /// </summary>
    public interface IArtifactCardsProgressService : IUnsealCardProgressService
    {
    }
}
