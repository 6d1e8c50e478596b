/*
 * Carries a unit under the DisposeOnError code.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class RequestDisposeOnErrorEventArgs : IMissionEventArgs
    {
        public MissionEvent EventCode => MissionEvent.DisposeOnError;
        public IAliveEntity Unit { get; }

        /// <summary>
        /// Accepts only IUnit but exposes it as IAliveEntity, so readers must cast to reach IUnit
        /// members.
        /// </summary>
        public RequestDisposeOnErrorEventArgs(IUnit unit)
        {
            Unit = unit;
        }
    }
}
