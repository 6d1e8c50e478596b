/*
 * Concrete squad that adds nothing to BaseUnitSquad beyond passing its tags.
 */
namespace Orx.Core.Domain
{
    public sealed class OrxUnitSquad : BaseUnitSquad
    {
        public OrxUnitSquad(string[] tags) : base(tags)
        {
        }
    }
}
