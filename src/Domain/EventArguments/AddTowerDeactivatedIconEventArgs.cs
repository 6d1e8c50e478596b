/*
 * Wraps one Tower reference under the constant event code MissionEvent.AddTowerDeactivatedIcon.
 * The tower is set once in the constructor and cannot change afterward.
 */
using Orx.Core.Domain.Buildings.TowerBuilding;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments {
    public class AddTowerDeactivatedIconEventArgs : IEventArgs<MissionEvent> {
        public MissionEvent EventCode => MissionEvent.AddTowerDeactivatedIcon;
        public Tower Tower { get; }

        public AddTowerDeactivatedIconEventArgs(Tower tower) {
            Tower = tower;
        }
    }
}
