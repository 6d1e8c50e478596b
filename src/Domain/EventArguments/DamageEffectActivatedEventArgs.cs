/*
 * Plain payload wrapping the damage effect that was activated; it uses the fully qualified
 * interface name and implements no event interface.
 */
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.EventArguments
{
    public class DamageEffectActivatedEventArgs
    {
        public Orx.Core.Domain.DamageEffect.IDamageEffect DamageEffect { get; }

        public DamageEffectActivatedEventArgs(Orx.Core.Domain.DamageEffect.IDamageEffect damageEffect)
        {
            this.DamageEffect = damageEffect;
        }
    }
}
