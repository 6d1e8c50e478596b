/*
 * An attack wonder takes boreal participants, is told when one of its targets is destroyed, and
 * lists its targets.
 */
using System.Collections.Generic;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Units;

namespace Orx.Core.Domain.Wonders
{
    public interface IAttackWonder : IWonder
    {
        void Participate(IBorealUnit borealUnit);

        void WonderTargetDestroyed(IAttackWonderTarget wonderTarget);

        IEnumerable<IAttackWonderTarget> GetAttackWonderTargets();
    }
}
