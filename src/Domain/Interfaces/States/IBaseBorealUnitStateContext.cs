/*
 * Boreal unit state context: alive-state data, the path service and mode, plus the game data
 * manager.
 */
using Orx.Core.Domain.Units;
using Orx.Core.GameData;

namespace Orx.Core.Domain.Interfaces.States
{
    public interface IBaseBorealUnitStateContext<out T> : IBaseAliveStateContext<T>, IStateContextWithPathService where T : IBorealUnit
    {
        IGameDataManager GameDataManager { get; }
    }
}
