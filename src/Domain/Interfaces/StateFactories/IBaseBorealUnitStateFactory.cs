/*
 * Boreal unit state factory: the active-entity states, plus a target-found state and a shopping
 * state built for the given shop.
 */
using Orx.Core.Domain.Interfaces.States;

namespace Orx.Core.Domain.Interfaces.StateFactories
{
    public interface IBaseBorealUnitStateFactory<out TState> :
        IBaseActiveStateFactory<TState> where TState : IState
    {
        /// <summary> Получить состояние при обнаружении цели </summary>
        TState GetStateOnTargetFound();

        TState GetShoppingState(IBorealShop shop);
    }
}
