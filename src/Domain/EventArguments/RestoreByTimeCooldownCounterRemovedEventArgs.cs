/*
 * Event implementing IEventArgs<MissionEvent> directly, raised when a time-based restore cooldown
 * counter is removed; it identifies the counter only by its restore provider.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class RestoreByTimeCooldownCounterRemovedEventArgs : IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.RestoreByTimeCooldownCounterRemoved;

        public IRestoreProvider RestoreProvider { get; }

        public RestoreByTimeCooldownCounterRemovedEventArgs(IRestoreProvider restoreProvider)
        {
            RestoreProvider = restoreProvider;
        }
    }
}
