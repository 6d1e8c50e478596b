/*
 * Mission-wide messenger over MissionEvent codes, with a direct call that reports damage dealt to
 * an attack target.
 */
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Messengers
{
    public interface IMissionMessenger : IMessenger<MissionEvent>
    {
        void EntityDamaged(IAttackTarget target, EntityDamagedEventArgs damage);
    }
}
