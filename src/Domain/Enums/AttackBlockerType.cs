/*
 * A flags enum whose values are powers of two, so None is 0 and both blockers together give 3.
 */
using System;

namespace Orx.Core.Domain.Enums
{
    [Flags]
    public enum AttackBlockerType
    {
        None = 0,
        Voidwalker = 1,
        Brander = 2
    }
}
