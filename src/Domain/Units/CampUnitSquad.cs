/*
 * Sealed squad that only passes its tags to the base squad.
 */
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Units
{
    public sealed class CampUnitSquad : BaseUnitSquad
    {
        public CampUnitSquad(string[] tags) : base(tags)
        {
        }
    }
}
