/*
 * Adds to reveal progress a sealed check by card code and an unseal call by card model that
 * returns a bool.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Services
{
    public interface IUnsealCardProgressService : IRevealProgressService
    {
        bool IsSealed(string cardCode);
        bool UnsealCard(CardModel cardModel);
    }
}
