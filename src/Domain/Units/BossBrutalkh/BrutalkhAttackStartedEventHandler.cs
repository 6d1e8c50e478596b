/*
 * Declares a parameterless handler for the start of the Brutalkh attack.
 */
namespace Orx.Core.Domain.Units.BossBrutalkh
{
    public delegate void BrutalkhAttackStartedEventHandler();
}
