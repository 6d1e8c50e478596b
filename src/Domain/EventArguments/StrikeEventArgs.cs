/*
 * EventArgs for a strike, pairing damage info with the target hit; the constructor takes damage
 * info first, target second.
 */
using System;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.EventArguments
{
    
    public class StrikeEventArgs : EventArgs
    {
        public IAttackTarget Target { get; }

        public IDamageInfo DamageInfo { get; }

        public StrikeEventArgs(IDamageInfo damageInfo, IAttackTarget target)
        {
            Target = target;
            DamageInfo = damageInfo;
        }
    }
}
