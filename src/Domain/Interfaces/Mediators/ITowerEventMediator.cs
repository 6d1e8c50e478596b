/*
 * Tower mediator built on the building contract that adds strike, blocked-attack and
 * element-change callbacks; a strike carries the target and the arrow damage info.
 */
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Interfaces.Mediators
{
    public interface ITowerEventMediator : IBaseBuildingMediator
    {
        void OnStrike(IAttackTarget attackTarget, IArrowDamageInfo damageInfo);
        void OnAttackBlocked();
        void ElementChanged(ElementCode elementCode);
    }
}
