/*
 * A wonder tied to a building, reached through Building.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Wonders
{
    public interface IWonderWithBuilding : IWonder
    {
        IBuilding Building { get; }
    }
}
