/*
 * Answers per-fraction queries: first run and availability are checked by code, and playability by
 * model.
 */
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Services
{
    public interface IFractionService
    {
        bool IsFirstRun(string fractionCode);
        bool IsAvailableFaction(string fractionCode);
        bool CanPlayFraction(FractionModel fractionModel);
    }
}
