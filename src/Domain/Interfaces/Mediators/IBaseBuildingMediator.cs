/*
 * Building mediator contract that merges the reveal and alive-entity callbacks and adds model,
 * state, contract-flag and trade-plugin notifications.
 */
using Orx.Core.Domain.Enums;

namespace Orx.Core.Domain.Interfaces.Mediators
{
    public interface IBaseBuildingMediator : IInvisibleEntityEventsMediator, IAliveEntityEventsMediator
    {
        void OnModelChanged();
        /// <summary>
        /// Receives the state the building held before the change; the new state is not passed.
        /// </summary>
        void OnBuildingStateChanged(BuildingState oldState);
        void BecomeContractFlagCarrier();
        void TradePluginActivated();
    }
}
