/*
 * Final boss states; Undefined comes first, so a default value reads as Undefined.
 */
namespace Orx.Core.Domain.Units.BossFinal
{
    public enum BossFinalStateCode
    {
        Undefined,
        Sleeping,
        SittingInCastle,
        Aggression,
        Calm
    }
}
