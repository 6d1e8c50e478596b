/*
 * Counterpart of AddTowerDeactivatedIconEventArgs, with the same single Tower payload but tagged
 * RemoveTowerDeactivatedIcon. It implements IEventArgs<MissionEvent> directly.
 */
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments {
    public class RemoveTowerDeactivatedIconEventArgs: IEventArgs<MissionEvent> {
        public MissionEvent EventCode => MissionEvent.RemoveTowerDeactivatedIcon;

        public Tower Tower { get; }

        public RemoveTowerDeactivatedIconEventArgs(Tower tower) {
            Tower = tower;
        }
    }
}
