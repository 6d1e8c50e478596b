using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Buildings.TowerBuilding
{
    /// <summary>
    /// A state of the tower state machine, named by its code.
    /// </summary>
    public interface ITowerState : IState<TowerStateCode>
    {
    }
}
