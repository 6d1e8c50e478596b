/*
 * Event implementing IEventArgs<MissionEvent> directly, raised when a time-based restore cooldown
 * counter is created. It pairs the restore provider with the entity it will restore, so listeners
 * can link the counter to both.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class RestoreByTimeCooldownCounterCreatedEventArgs : IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.RestoreByTimeCooldownCounterCreated;

        public IRestoreProvider RestoreProvider { get; }
        public IRestorable RestorableEntity { get; }

        public RestoreByTimeCooldownCounterCreatedEventArgs(IRestoreProvider restoreProvider, IRestorable restorableEntity)
        {
            RestoreProvider = restoreProvider;
            RestorableEntity = restorableEntity;
        }
    }
}
