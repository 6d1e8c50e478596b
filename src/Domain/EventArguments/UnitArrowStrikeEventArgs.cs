/*
 * Describes an arrow strike under the UnitArrowStrike code. It carries the damage info, an
 * IAttackTarget, the unit's type and the unit's direction, all fixed at construction.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments {
    public class UnitArrowStrikeEventArgs : IMissionEventArgs {
        public MissionEvent EventCode => MissionEvent.UnitArrowStrike;

        public IArrowDamageInfo DamageInfo { get; }
        public IAttackTarget Target { get; }
        public UnitType UnitType { get; }
        public Direction UnitDirection { get; }

        /// <summary>
        /// Parameter order matches UnitArrowHealEventArgs; only the info and target types differ.
        /// </summary>
        public UnitArrowStrikeEventArgs(IArrowDamageInfo damageInfo, IAttackTarget target, UnitType unitType, Direction unitDirection) {
            DamageInfo = damageInfo;
            Target = target;
            UnitType = unitType;
            UnitDirection = unitDirection;
        }
    }
}
