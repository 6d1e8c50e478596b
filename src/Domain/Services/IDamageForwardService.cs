/*
 * Offers a try-style hook that takes a hit's caller, info and damage, and reports through
 * redirectedDamage how much was sent elsewhere.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Services
{
    public interface IDamageForwardService
    {
        bool TryToRedirectDamage(IAliveEntity caller, IDamageInfo damageInfo, int damage, out int redirectedDamage);
    }
}
