/*
 * Lists target kinds, with NoTarget as the zero value, so a default TargetType is NoTarget.
 */
namespace Orx.Core.Domain
{
    public enum TargetType
    {
        NoTarget,
        Attack,
        Heal,
        Follow,
        Collectable
    }
}
