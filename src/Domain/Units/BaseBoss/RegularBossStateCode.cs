/*
 * Lists the four regular boss states; Sleeping is value zero, the enum default.
 */
using Orx.Core.Domain.Factories;

namespace Orx.Core.Domain.Units.BaseBoss
{
    public enum RegularBossStateCode
    {
        Sleeping,
        Preparing,
        Casting,
        Jumping
    }
}
