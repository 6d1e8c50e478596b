/*
 * Describes an arrow heal under the UnitArrowHeal code. It carries the heal info, an ITarget, the
 * unit's type and the unit's direction.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments {
    public class UnitArrowHealEventArgs : IMissionEventArgs {
        public MissionEvent EventCode => MissionEvent.UnitArrowHeal;
        public IArrowHealInfo HealInfo { get; }
        public ITarget Target { get; }
        public UnitType UnitType { get; }
        public Direction UnitDirection { get; }

        /// <summary>
        /// The target is an ITarget, while the strike variant uses IAttackTarget, so a heal target
        /// need not be an attack target.
        /// </summary>
        public UnitArrowHealEventArgs(IArrowHealInfo healInfo, ITarget target, UnitType unitType, Direction unitDirection) {
            HealInfo = healInfo;
            Target = target;
            UnitType = unitType;
            UnitDirection = unitDirection;
        }
    }
}
