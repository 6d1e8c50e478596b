/*
 * Combines card unseal and reveal progress, and adds a try call that unseals a given number of
 * random cards for one fraction.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Services
{
    public interface IFractionCardsProgressService : IUnsealCardProgressService, IRevealProgressService
    {
        bool TryUnsealRandomFractionCards(string fractionCode, int amountToUnseal, int fractionIndexOfNextCardUnlockRareType, out UnsealFractionCardResult unsealFractionCardResult);
    }
}
